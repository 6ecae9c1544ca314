/*
 * Holds one combatant's battle stats, copied from PlayerData or scaled from an enemy asset, along
 * with health, strength modifiers, timed status effects and per-skill weights. Health changes go
 * through TakeDamage and Heal, which clamp the value and raise OnHealthChanged; status effects
 * apply themselves to the unit and tick once per ProcessTurnEffects call. Only current health is
 * written back to PlayerData at the end of a battle.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BattleUnit
{
    /// <summary>
    /// Precondition for GetSkillWeight, whose dictionary lookup throws for any skill not added
    /// here; it must run after an Initialize method has set Skills.
    /// </summary>
    public void InitializeSkillWeights()
    {
        foreach (SkillData skill in Skills)
        {
            skillWeights[skill] = skill.BaseWeight;
        }
    }

    public int GetSkillWeight(SkillData skill)
    {
        return skillWeights[skill];
    }

    public void SetSkillWeight(SkillData skill, int value)
    {
        skillWeights[skill] = value;
    }

    public string UnitName { get; private set; }
    public int Level { get; private set; }

    public float MaxHealth { get; private set; }
    public float CurrentHealth { get; private set; }

    public float Strength { get; private set; }

    public float Defense;
    public float Agility { get; private set; }

    public List<SkillData> Skills { get; private set; } = new List<SkillData>();
    private List<StatusEffect> activeEffects = new List<StatusEffect>();

    public event Action<float> OnHealthChanged;
    public event Action OnDeath;

    private float strengthFlatBonus = 0f;
    private float strengthMultiplier = 1f;
    private Dictionary<SkillData, int> skillWeights = new Dictionary<SkillData, int>();
    public bool IsDead => CurrentHealth <= 0;

    /// <summary>
    /// The flat bonus is added before the multiplier: Strength 10, flat +5, multiplier 2 gives 30.
    /// </summary>
    public float FinalStrength => (Strength + strengthFlatBonus) * strengthMultiplier;


    public void InitializeFromPlayer(PlayerData data)
    {
        // The player's name is a fixed text key, not read from PlayerData.
        UnitName = "PlayerName";
        Level = data.nivel;
        MaxHealth = data.vidaBase;
        CurrentHealth = data.vidaAtual;
        Strength = data.forcaBase;
        Agility = data.agilidadeBase;
        Skills = new List<SkillData>(data.skills);
    }

    public void InitializeFromEnemy(Enermy enemyData)
    {
        UnitName = enemyData.Name.ToString();
        Level = enemyData.nivel;
        // Enemy stats scale linearly with level, e.g. vida 20 at nivel 3 gives 60 max health;
        // enemies start at full health while the player keeps vidaAtual.
        MaxHealth = enemyData.vida* enemyData.nivel;
        CurrentHealth = MaxHealth;
        Strength = enemyData.Forca * enemyData.nivel;
        Agility = enemyData.agilidade * enemyData.nivel;
        Skills = new List<SkillData>(enemyData.skills);
    }

    public void TakeDamage(float amount)
    {
        // Dead units ignore further damage, so OnDeath fires at most once per unit.
        if (IsDead) return;

        CurrentHealth -= amount;
        if (CurrentHealth < 0)
            CurrentHealth = 0;

        OnHealthChanged?.Invoke(CurrentHealth);

        if (IsDead)
            OnDeath?.Invoke();
    }

    public void Heal(float amount)
    {
        // Healing cannot revive a unit at zero health.
        if (IsDead) return;

        CurrentHealth += amount;
        if (CurrentHealth > MaxHealth)
            CurrentHealth = MaxHealth;

        OnHealthChanged?.Invoke(CurrentHealth);
    }

    // ===== STATUS MODIFICATIONS =====

    public void AddStrengthFlat(float amount)
    {
        strengthFlatBonus += amount;
    }

    public void RemoveStrengthFlat(float amount)
    {
        strengthFlatBonus -= amount;
    }

    /// <summary>
    /// Multipliers stack by product and removal divides, so adding 2 and 1.5 then removing 2 leaves
    /// 1.5.
    /// </summary>
    public void AddStrengthMultiplier(float multiplier)
    {
        strengthMultiplier *= multiplier;
    }

    public void RemoveStrengthMultiplier(float multiplier)
    {
        strengthMultiplier /= multiplier;
    }

    public void ApplyStatusEffect(StatusEffect effect)
    {
        // Effects from the same skill do not stack: the active one gains skill.Duration and the
        // new effect object is dropped without Apply.
        if (TryExtendEffect(effect.SourceSkill))
            return;

        effect.Apply(this);
        activeEffects.Add(effect);
    }


    public void ProcessTurnEffects()
    {
        // Iterating backwards keeps indexes valid when RemoveAt drops an expired effect.
        for (int i = activeEffects.Count - 1; i >= 0; i--)
        {
            activeEffects[i].Tick(this);

            if (activeEffects[i].IsExpired)
                activeEffects.RemoveAt(i);
        }
    }

    /// <summary>
    /// Matches any active effect by its source skill, not only buffs.
    /// </summary>
    public bool HasActiveBuff(SkillData skill)
    {
        foreach (StatusEffect effect in activeEffects)
        {
            if (effect.SourceSkill == skill)
                return true;
        }
        return false;
    }



    public bool TryExtendEffect(SkillData skill)
    {
        foreach (StatusEffect effect in activeEffects)
        {
            if (effect.SourceSkill == skill)
            {
                effect.ExtendDuration(skill.Duration);
                return true;
            }
        }

        return false;
    }

    public void SyncBackToPlayer(PlayerData data)
    {
        data.SetVida(CurrentHealth);
    }
}
