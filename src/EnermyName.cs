/// <summary>
/// Enemy kinds as integer constants, numbered from zero in declaration order.
/// </summary>
public enum EnermyName
{
    Javali = 0,
    Morcego = 1,
    Piranha = 2,
    Dourado = 3,
}
