using UnityEngine;

/// <summary>
/// Value is the strength multiplier of a Buff and the health restored by a Heal; a Damage skill
/// uses the rules in BattleCombatSystem instead.
/// </summary>
[CreateAssetMenu(menuName = "Scriptable object/SkillData")]
public class SkillData : ScriptableObject
{
    public string SkillName;
    public SkillType Type;
    public int BaseWeight;
    [Tooltip("Turnos que o efeito dura")]
    public int Duration;
    public float Value;

    [Header("Visual/Audio")]
    public BattleAnimationUnitController.ParticleName Particle;
    public AudioClip SoundEffect;
}
