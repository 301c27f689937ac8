using CommonRegister.Enums;
using CommonRegister.Helpers;
using CommonRegister.ViewModels.NewRegister;
using DllWrapper.Register;
using Xunit;

namespace Tests.CommonRegister
{
    public class RegisterTests
    {
        [Fact]
        public void ACodeIsRefusedAndTheCopyStaysUnregistered()
        {
            RegisterResult? reported = null;
            // The static hook stays replaced after the test; it records the state reported to the
            // host.
            CommonUrlAction.RegisterStateChangedAction = (r, info) => reported = r;
            LogonViewModel vm = NewRegisterBuyHelper.LogonViewModel;
            vm.ViewData.Email = "user@example.com";
            vm.ViewData.Code = "ABCD-1234-EFGH";

            EnumResultType result = vm.Run(EnumCommonRegisterOperateType.Register);

            Assert.Equal(EnumResultType.VertifyFailed, result);
            Assert.Equal(RegisterResult.Unregistered, reported);
            Assert.Null(vm.ViewData.UserInfo);
        }
    }
}
