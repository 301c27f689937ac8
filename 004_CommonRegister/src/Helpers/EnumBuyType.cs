namespace CommonRegister.Helpers
{
    /// <summary>
    /// What the user asked for when CommonUrlAction.BuyProductAction is raised.
    /// </summary>
    public enum EnumBuyType
    {
        UrlLink,
        OrderProblem,
    }
}
