using UnityEngine;

/// <summary>
/// A house or the warehouse: its inside is shown while the player is in it.
/// </summary>
public class HouseManager : MonoBehaviour
{
    [Header("Estrutura")]
    [SerializeField] private GameObject interior;

    [Header("Portas")]
    [Tooltip("Onde o jogador fica ao entrar")]
    [SerializeField] private Transform portaDentro;
    [Tooltip("Onde o jogador fica ao sair")]
    [SerializeField] private Transform portaFora;

    [Header("Screen Transition")]
    [SerializeField] private ScreenTransitionController screenTransition;

    public bool IsStructureActive()
    {
        return interior.activeSelf;
    }

    public void PlayerDentro()
    {
        interior.SetActive(true);
    }

    public void PlayerFora()
    {
        interior.SetActive(false);
    }

    /// <summary>
    /// Goes out when the player is inside and in otherwise, behind a fade.
    /// </summary>
    public void ToggleHouse(PlayerController player)
    {
        Fade();

        if (IsStructureActive())
        {
            PlayerFora();
            player.transform.position = portaFora.position;
        }
        else
        {
            PlayerDentro();
            player.transform.position = portaDentro.position;
        }
    }

    public void Fade()
    {
        screenTransition.PlayTransition();
    }
}
