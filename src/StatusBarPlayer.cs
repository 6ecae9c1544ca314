using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the player's current health and level from PlayerData.
/// </summary>
public class StatusBarPlayer : MonoBehaviour
{
    [SerializeField] private PlayerData playerData;

    [Header("UI")]
    [SerializeField] private Slider sliderVida;
    [SerializeField] private TMP_Text txtNivel;

    [Header("Text Manager")]
    [SerializeField] private TextManagerMenus textManager;

    public void UpdateData()
    {
        // maxValue is set before value, so a current health above the old maximum is not clamped
        // down.
        sliderVida.maxValue = playerData.vidaBase;
        sliderVida.value = playerData.vidaAtual;
        txtNivel.text = textManager.GetMenuText("Nivel") + ":" + playerData.nivel;
    }
}
