/// <summary>
/// Skill categories, with Damage at zero and therefore the default value.
/// </summary>
public enum SkillType
{
    Damage = 0,
    Buff = 1,
    Heal = 2,
}
