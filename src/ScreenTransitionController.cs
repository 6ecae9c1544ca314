using UnityEngine;

/// <summary>
/// Switches the fade panel on; the panel's clip hides it again through AutoDesActive.
/// </summary>
public class ScreenTransitionController : MonoBehaviour
{
    [Header("Fade")]
    [SerializeField] private GameObject fadePanel;

    public void PlayTransition()
    {
        fadePanel.SetActive(true);
    }
}
