namespace CommonRegister.Enums
{
    /// <summary>
    /// The operation a register view model runs; views tell them apart in their event handlers.
    /// </summary>
    public enum EnumCommonRegisterOperateType
    {
        Register,
        LogOn,
        LogOnBackground,
        GetPermissions,
    }
}
