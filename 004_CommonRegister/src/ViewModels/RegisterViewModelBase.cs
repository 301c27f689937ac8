using System;
using CommonRegister.Enums;
using CommonRegister.Models;

namespace CommonRegister.ViewModels
{
    /// <summary>
    /// Base of the register view models; its static events reach every loaded ViewControlBase.
    /// </summary>
    public class RegisterViewModelBase
    {
        public static event Action<EnumCommonRegisterOperateType, VMArg<object, bool>, ViewDataBase> VMActionProcessStartedWithArg;
        public static event Action<EnumCommonRegisterOperateType, ViewDataBase> VMActionProcessEnded;
        public static event Action<EnumCommonRegisterOperateType, RunInfo, ViewDataBase> VMActionProgressUpdated;
        public static event Action<EnumResultType, ViewDataBase> VMActionResult;

        public ViewDataBase ViewData { get; } = new ViewDataBase();

        /// <summary>
        /// Asks the views whether the operation may start; a view that fails sets ReturnObj to false.
        /// </summary>
        protected bool OnProcessStarted(EnumCommonRegisterOperateType operate)
        {
            ViewData.CurrentOperate = operate;
            VMArg<object, bool> arg = new VMArg<object, bool> { ReturnObj = true };
            VMActionProcessStartedWithArg?.Invoke(operate, arg, ViewData);
            return arg.ReturnObj;
        }

        protected void OnProcessEnded(EnumCommonRegisterOperateType operate, EnumResultType result)
        {
            ViewData.ResultType = result;
            VMActionProcessEnded?.Invoke(operate, ViewData);
            VMActionResult?.Invoke(result, ViewData);
        }
    }
}
