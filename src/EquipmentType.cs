/// <summary>
/// Equipment kinds, with None at zero, so unset fields default to None.
/// </summary>
public enum EquipmentType
{
    None = 0,
    Machado = 1,
    Enxada = 2,
    Vara = 3,
}
