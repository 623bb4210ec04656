/// <summary>
/// The screen the menu opens on when it loads.
/// </summary>
public enum ScreenFirst
{
    None,
    Map,
    Tour
}
