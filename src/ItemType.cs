/// <summary>
/// Item categories as integer constants; Consumable is zero and so the default value.
/// </summary>
public enum ItemType
{
    Consumable = 0,
    Equipment = 1,
    Material = 2,
    Seed = 3,
    Healing = 4,

}
