namespace GameLoop
{
    /// <summary>
    /// The stages of one turn, in the order GameManager.NextStage walks them.
    /// </summary>
    public enum GameStage
    {
        Start,
        Action,
        Spawn,
        Move,
        Battle,
        Merge,
        End
    }
}
