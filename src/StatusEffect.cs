/// <summary>
/// A buff made from a skill: it multiplies the unit's strength by the skill's Value for Duration
/// turns of that unit, and takes the multiplier off again when the turns run out.
/// </summary>
public class StatusEffect
{
    public SkillData SourceSkill { get; private set; }

    private int turnosRestantes;

    public bool IsExpired => turnosRestantes <= 0;

    public StatusEffect(SkillData skill)
    {
        SourceSkill = skill;
        turnosRestantes = skill.Duration;
    }

    public void Apply(BattleUnit unit)
    {
        unit.AddStrengthMultiplier(SourceSkill.Value);
    }

    public void Tick(BattleUnit unit)
    {
        turnosRestantes--;

        if (IsExpired)
            unit.RemoveStrengthMultiplier(SourceSkill.Value);
    }

    public void ExtendDuration(int turns)
    {
        turnosRestantes += turns;
    }
}
