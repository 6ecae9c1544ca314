/*
 * Drives one battle unit's visuals. SetUnitVisual swaps in a sprite and an animator controller,
 * PlayAnimation fires an animator trigger by name, and CallParticle turns on one of three particle
 * objects. Awake builds the lookup from enum to particle from the serialized fields, so it holds
 * the references those fields had at that moment.
 */
using System.Collections.Generic;
using UnityEngine;

public class BattleAnimationUnitController : MonoBehaviour
{
    [Header("Animator/Sprite/Image")]
    [SerializeField]
    private Animator unitAnimator;
    [SerializeField]
    private SpriteRenderer unitSprite;
    
    [Header("Particles")]
    [SerializeField]
    private GameObject grunhidoParticle;
    [SerializeField]
    private GameObject baterParticle;
    [SerializeField]
    private GameObject morderParticle;

    private Dictionary<ParticleName, GameObject> ParticleDictionary;

    public enum ParticleName
    {
        Grunhido,
        Bater,
        Morder
    }

    private void Awake()
    {
        ParticleDictionary = new Dictionary<ParticleName, GameObject>()
        {
            { ParticleName.Grunhido, grunhidoParticle },
            { ParticleName.Bater,    baterParticle    },
            { ParticleName.Morder,   morderParticle   }
        };
    }

    /// <summary>
    /// Each part is skipped when its renderer or animator is unassigned, so either one can be
    /// updated without the other.
    /// </summary>
    public void SetUnitVisual(Sprite sprite, RuntimeAnimatorController controller)
    {
        if (unitSprite != null)
        {
            unitSprite.sprite = sprite;
        }
        if (unitAnimator != null)
        {
            unitAnimator.runtimeAnimatorController = controller;
        }
    }

    public void PlayAnimation(string animName)
    {
        Debug.Log("vai usar:" + animName);
        unitAnimator.SetTrigger(animName);
    }

    public void CallParticle(ParticleName type)
    {
        // An enum value missing from the lookup, or one mapped to an unassigned field, returns
        // quietly. Otherwise the particle is activated and nothing here turns it off again.
        if (!ParticleDictionary.TryGetValue(type, out GameObject particle))
        {
            return;
        }

        if (particle == null)
        {
            return;
        }
        particle.SetActive(true);
        Debug.Log("Usada a particula :" + particle);
    }
}
