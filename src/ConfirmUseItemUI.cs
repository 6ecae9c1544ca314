using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Asks before an item is used: yes runs the action and closes the panel, no only closes it.
/// </summary>
public class ConfirmUseItemUI : MonoBehaviour
{
    [Header("Painel")]
    [SerializeField] private GameObject painel;
    [SerializeField] private TMP_Text txtItem;
    [SerializeField] private Button btnSim;
    [SerializeField] private Button btnNao;

    [Header("Text Manager")]
    [SerializeField] private TextManagerMenus textManager;

    private Action onConfirm;

    private void Awake()
    {
        btnSim.onClick.AddListener(Confirmar);
        btnNao.onClick.AddListener(Fechar);
    }

    public void Show(string itemId, Action onConfirm)
    {
        this.onConfirm = onConfirm;
        txtItem.text = textManager.GetMenuText(itemId);
        painel.SetActive(true);
    }

    private void Confirmar()
    {
        onConfirm?.Invoke();
        Fechar();
    }

    private void Fechar()
    {
        painel.SetActive(false);
    }
}
