namespace SuperABC.UI
{
    /// <summary>
    /// Kinds of the first level, as the level's skins are picked by them.
    /// </summary>
    public enum LevelType
    {
        None = 0,
        Bubbles = 1,
        Balloons = 2,
        Fluid = 3,
        Jelly = 4
    }

    /// <summary>
    /// The prompts offered after a game.
    /// </summary>
    public enum UIStates
    {
        RateThisApp,
        InAppBanner,
        AdBanner
    }
}
