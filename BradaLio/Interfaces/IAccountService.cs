/*
 * Declares the asynchronous account operations: login, registration, verification, password and
 * device resets, and contact and profile updates. Most calls take one request model and return
 * only an HttpStatusCode, so callers branch on the status rather than on a response body.
 * LoginAsync returns a string instead. EditPhoneNumber returns a ConfirmPhoneNumberModel.
 * GetSetContactAsync takes no input at all.
 */
using BradaLio.ViewModels;
using System.Net;
using System.Threading.Tasks;
using BradaLio.Models;

namespace BradaLio.Interfaces
{
    public interface IAccountService
    {
        /// <summary>
        /// This is the only operation here that returns a string rather than a status code or a
        /// model.
        /// </summary>
        Task<string> LoginAsync(LoginViewModel model);
        Task<HttpStatusCode> CloseAsync(LoginViewModel model);
        Task<HttpStatusCode> RegisterAsync(RegisterModel model);
        Task<HttpStatusCode> SendVerifyAsync(VerifyEmailModel model);
        Task<HttpStatusCode> SendResetPasswordCodeAsync(VerifyEmailModel model);
        Task<HttpStatusCode> ResetPasswordAsync(ResetPasswordModel model);
        Task<HttpStatusCode> ChangePasswordAsync(ChangePasswordModel model);
        Task<HttpStatusCode> UpdateAccountAsync(UpdateAccountModel model);
        Task<HttpStatusCode> ValidateUsernameAsync(VerifyUsernameModel model);
        Task<HttpStatusCode> ValidateEmailAsync(VerifyEmailModel model);
        Task<HttpStatusCode> ValidateVerificationCode(VerifyCodeModel model);
        Task<HttpStatusCode> GetSetContactAsync();
        /// <summary>
        /// Unlike its neighbours, this returns a ConfirmPhoneNumberModel of the same type it
        /// receives, not a status code.
        /// </summary>
        Task<ConfirmPhoneNumberModel> EditPhoneNumber(ConfirmPhoneNumberModel model);
        Task<HttpStatusCode> VerifyPhoneNumber(VerifyPhoneNumberModel model);
        Task<HttpStatusCode> ValidateMarketingCodeAsync(VerifyMarketingCodeModel model);
        Task<HttpStatusCode> ForgotPasswordAsync(ForgotPasswordModel model);
        Task<HttpStatusCode> ResetDeviceAsync(LoginViewModel model);
    }
}
