/*
 * Fills the TMP_Text on this object with the menu text for the configured ID, and fills it again
 * whenever the assigned TextManagerMenus raises OnTextsLoaded. If the manager is not ready when
 * the object is enabled, or a load finishes while the object is inactive, only needRefreshText is
 * set.
 */
using TMPro;
using UnityEngine;

public class ChangeText : MonoBehaviour
{
    [SerializeField] private TextManagerMenus textManager;

    [Header("ID do texto")]
    [SerializeField] private string textInput;

    private TMP_Text tmpText;
    private bool needRefreshText;

    private void Awake()
    {
        tmpText = GetComponent<TMP_Text>();

        if (textManager != null)
        {
            // Subscribed in Awake and removed in OnDestroy, so the handler stays attached while
            // the object is disabled.
            textManager.OnTextsLoaded += ReloadText;
        }
    }

    private void OnDestroy()
    {
        if (textManager != null)
        {
            textManager.OnTextsLoaded -= ReloadText;
        }
    }

    private void OnEnable()
    {
        if (textManager != null && textManager.IsReady)
        {
            UpdateText();
        }
        else
        {
            needRefreshText = true;
        }
    }

    public void ReloadText()
    {
        if (gameObject.activeInHierarchy)
        {
            UpdateText();
        }
        else
        {
            needRefreshText = true;
        }
    }

    private void UpdateText()
    {
        if (tmpText == null || textManager == null)
            return;

        // An ID missing from the manager's table gives an empty string, as GetMenuText returns.
        tmpText.text = textManager.GetMenuText(textInput);
        needRefreshText = false;
    }
}
