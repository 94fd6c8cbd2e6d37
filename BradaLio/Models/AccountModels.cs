namespace BradaLio.Models
{
    public class RegisterModel { }
    public class VerifyEmailModel { }
    public class ResetPasswordModel { }
    public class ChangePasswordModel { }
    public class UpdateAccountModel { }
    public class VerifyUsernameModel { }
    public class VerifyCodeModel { }
    public class ConfirmPhoneNumberModel { }
    public class VerifyPhoneNumberModel { }
    public class VerifyMarketingCodeModel { }
    public class ForgotPasswordModel { }
}
