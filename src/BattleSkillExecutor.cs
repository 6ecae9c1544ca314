using System.Collections;
using UnityEngine;

/// <summary>
/// Plays a skill on the user's side, then applies it when the hit lands.
/// </summary>
public class BattleSkillExecutor
{
    // Tempo da animação até o golpe acertar
    private const float hitDelay = 0.5f;

    private BattleCombatSystem combatSystem;

    public BattleSkillExecutor(BattleCombatSystem combatSystem)
    {
        this.combatSystem = combatSystem;
    }

    public IEnumerator ExecuteSkill(SkillData skill, BattleUnit user, BattleUnit target, BattleAnimationUnitController animationController, BattleAudioController audioController)
    {
        animationController.PlayAnimation(skill.SkillName);
        animationController.CallParticle(skill.Particle);
        audioController.PlaySoundEffect(skill.SoundEffect);

        yield return new WaitForSeconds(hitDelay);

        switch (skill.Type)
        {
            case SkillType.Damage:
                combatSystem.ExecuteAttack(user, target, skill);
                break;

            case SkillType.Buff:
                user.ApplyStatusEffect(new StatusEffect(skill));
                break;

            case SkillType.Heal:
                combatSystem.ExecuteHeal(user, skill.Value);
                break;
        }
    }
}
