namespace CommonRegister.ViewModels
{
    /// <summary>
    /// The registered account handed to hosts with a register state change.
    /// </summary>
    public class RegisterInfoModel
    {
        public string Email { get; set; }
    }
}
