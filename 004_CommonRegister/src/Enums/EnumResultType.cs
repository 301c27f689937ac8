namespace CommonRegister.Enums
{
    /// <summary>
    /// Result of a register or logon operation as the views report it.
    /// </summary>
    public enum EnumResultType
    {
        Ok,
        EmailError,
        VertifyCodeError,
        VertifyFailed,
        BlackList,
        AccountBlackList,
        Expired,
        Cracked,
        PCLimited,
        NetworkError,
    }
}
