/// <summary>
/// Switches of the game's logs.
/// </summary>
public static class GameOptions
{
    public static bool ENABLE_DEBUG_LOG = true;
    public static bool ENABLE_ERROR_LOG = true;
}
