namespace Actions
{
    /// <summary>
    /// What a StatElem changes. MOVE and BARRIER set flags on MoveManager instead of a counter.
    /// </summary>
    public enum StatType
    {
        FOOD,
        GOLD,
        TREE,
        SUSPICION,
        SPAWN_RATE,
        EVENT_COUNT,
        MOVE,
        BARRIER
    }
}
