namespace Map.Locations.Data
{
    /// <summary>
    /// None comes first, so a new LocationData holds no barrier.
    /// </summary>
    public enum BarrierType
    {
        None,
        Mushroom
    }
}
