/*
 * Turns a skill use into integer damage applied to the defender and passes heals straight to the
 * target; it holds no state of its own.
 */
using UnityEngine;

public class BattleCombatSystem
{

    public void ExecuteAttack(BattleUnit attacker, BattleUnit defender, SkillData skill)
    {
        int finalDamage = CalculateDamage(attacker, defender, skill);
        defender.TakeDamage(finalDamage);
    }

    public void ExecuteHeal(BattleUnit target, float amount)
    {
        target.Heal(amount);
    }

    public int CalculateDamage(BattleUnit attacker, BattleUnit defender, SkillData skill)
    {
        float baseDamage;

        if (skill.SkillName == "Morder")
        {
            baseDamage = attacker.FinalStrength * 2f;
        } else if (skill.SkillName == "BaterRapido")
        {
            baseDamage = attacker.FinalStrength+ attacker.Agility;
        }else
        {
            baseDamage = attacker.FinalStrength;
        }
        float defenseReduction = defender.Defense;

        float damage = baseDamage - defenseReduction;
        
        // The skill is matched by exact name: Morder doubles strength, BaterRapido adds agility,
        // and any other skill uses plain strength. Defense is then subtracted and the result
        // floored at 1; for example, strength 5 against defense 12 gives -7, which becomes 1.
        return Mathf.Max(1, Mathf.RoundToInt(damage));
    }
}
