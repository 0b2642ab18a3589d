/// <summary>
/// The three themes: water, snow and asphalt.
/// </summary>
public enum ThemeType
{
    A,
    B,
    C
}
