namespace AnimationOrTween
{
    /// <summary>
    /// The sign gives play direction: -1 backward, 1 forward, 0 flips the current one.
    /// </summary>
    public enum Direction
    {
        Reverse = -1,
        Toggle  = 0,
        Forward = 1,
    }

    public enum DisableCondition
    {
        /// <summary>
        /// Matches Direction's signs, so a condition can be checked against the direction that just
        /// finished.
        /// </summary>
        DisableAfterReverse = -1,
        DoNotDisable        = 0,
        DisableAfterForward = 1,
    }

    public enum EnableCondition
    {
        DoNothing           = 0,
        EnableThenPlay      = 1,
        IgnoreDisabledState = 2,
    }

    /// <summary>
    /// What makes UIPlayTween / UIPlayAnimation play: a click, or (OnActivate*) only a call to Play.
    /// </summary>
    public enum Trigger
    {
        OnClick,
        OnActivate,
        OnActivateTrue,
    }
}
