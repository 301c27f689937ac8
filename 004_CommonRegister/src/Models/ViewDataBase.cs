using CommonRegister.Enums;
using CommonRegister.ViewModels;

namespace CommonRegister.Models
{
    /// <summary>
    /// Data a register view model hands to its views with each event.
    /// </summary>
    public class ViewDataBase
    {
        public EnumCommonRegisterOperateType CurrentOperate { get; set; }
        public EnumResultType ResultType { get; set; }
        public int ResultValue { get; set; }
        public string Email { get; set; }
        public string Code { get; set; }
        /// <summary>The signed-in account; null while signed out.</summary>
        public RegisterInfoModel UserInfo { get; set; }
    }

    public class VMArg<T1, T2>
    {
        public T1 Arg { get; set; }
        public T2 ReturnObj { get; set; }
    }

    public class RunInfo
    {
        public double Percent { get; set; }
    }
}
