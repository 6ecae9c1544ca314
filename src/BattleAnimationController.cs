/*
 * Copies the battle panel's choice-turn state to its Animator's ChoiceTurn bool, and does nothing
 * when no Animator is assigned.
 */
using UnityEngine;

public class BattleAnimationController : MonoBehaviour
{
    [Header("Animators")]
    [SerializeField]
    private Animator battlePanelAnimator;

    public void SetChoiceTurn(bool value)
    {
        if (battlePanelAnimator != null)
        {
            battlePanelAnimator.SetBool("ChoiceTurn", value);
        }
    }
}
