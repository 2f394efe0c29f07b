namespace Actions.Cards
{
    /// <summary>
    /// Groups cards and actions; the bot draws from these too.
    /// </summary>
    public enum ActionCardType
    {
        LoseMoney,
        LoseFood
    }
}
