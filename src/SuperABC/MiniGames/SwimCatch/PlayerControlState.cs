namespace SuperABC.MiniGames.SwimCatch
{
    /// <summary>
    /// Stages of the swimming character: swimming in, following the touch, swimming to the finish,
    /// leaving, and done.
    /// </summary>
    public enum PlayerControlState
    {
        START,
        MOVE,
        FINISH,
        MOVETOFINAL,
        NOTHING
    }
}
