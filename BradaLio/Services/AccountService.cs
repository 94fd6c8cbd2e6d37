using System;
using System.Globalization;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using BradaLio.Helpers;
using BradaLio.Interfaces;
using BradaLio.Models;
using BradaLio.ViewModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace BradaLio.Services
{
    internal static class Api
    {
        static readonly HttpClient Http = new HttpClient();

        public static Task<HttpResponseMessage> SendAsync(HttpMethod method, string route, object body = null)
        {
            var request = new HttpRequestMessage(method, UriHelper.CombineUri(Settings.BaseApiAddress, "api/v1/Torvevik", route));
            request.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            if (!string.IsNullOrEmpty(Settings.AccessToken))
                request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", Settings.AccessToken);
            if (body != null)
                request.Content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");
            return Http.SendAsync(request);
        }

        public static async Task<T> GetAsync<T>(string route)
        {
            var response = await SendAsync(HttpMethod.Get, route);
            response.EnsureSuccessStatusCode();
            return JsonConvert.DeserializeObject<T>(await response.Content.ReadAsStringAsync());
        }
    }

    public class AccountService : IAccountService
    {
        public async Task<string> LoginAsync(LoginViewModel model)
        {
            var response = await Api.SendAsync(HttpMethod.Post, "login", new { model.username, model.pw, model.deviceid });
            if (response.StatusCode == HttpStatusCode.OK)
            {
                var o = JObject.Parse(await response.Content.ReadAsStringAsync());
                Settings.AccessToken = (string)o["token"];
                Settings.AccessTokenExpirationDate = (DateTime)o["expiry"];
                Settings.userid = (string)o["userid"];
                Settings.pegawai_id = (string)o["pegawai_id"];
                Settings.nama = (string)o["nama"];
                Settings.nip = (string)o["nip"];
                Settings.photo = (string)o["photo"];
                Settings.idwenrollnumber = (string)o["idwenrollnumber"];
                Settings.unitid = (string)o["unitid"];
                Settings.email = (string)o["email"];
                Settings.Roles = (string)o["roles"];
                Settings.FPGeoLocation = o["geolocation"].ToString(Formatting.None);
                Settings.jam_in = ((DateTime)o["jam_in"]).ToString("yyyyMMdd HH:mm", CultureInfo.InvariantCulture);
                Settings.jam_out = ((DateTime)o["jam_out"]).ToString("yyyyMMdd HH:mm", CultureInfo.InvariantCulture);
                Settings.username = model.username;
                Settings.pwd = model.pw;
            }
            return response.StatusCode.ToString();
        }

        public async Task<HttpStatusCode> ResetDeviceAsync(LoginViewModel model)
        {
            var response = await Api.SendAsync(HttpMethod.Post, "resetdevice", new { model.username, model.pw, model.deviceid });
            return response.StatusCode;
        }

        public Task<HttpStatusCode> CloseAsync(LoginViewModel model)
        {
            Settings.AccessToken = null;
            return Task.FromResult(HttpStatusCode.OK);
        }

        static Task<HttpStatusCode> NoRoute() => Task.FromResult(HttpStatusCode.NotImplemented);

        public Task<HttpStatusCode> RegisterAsync(RegisterModel model) => NoRoute();
        public Task<HttpStatusCode> SendVerifyAsync(VerifyEmailModel model) => NoRoute();
        public Task<HttpStatusCode> SendResetPasswordCodeAsync(VerifyEmailModel model) => NoRoute();
        public Task<HttpStatusCode> ResetPasswordAsync(ResetPasswordModel model) => NoRoute();
        public Task<HttpStatusCode> ChangePasswordAsync(ChangePasswordModel model) => NoRoute();
        public Task<HttpStatusCode> UpdateAccountAsync(UpdateAccountModel model) => NoRoute();
        public Task<HttpStatusCode> ValidateUsernameAsync(VerifyUsernameModel model) => NoRoute();
        public Task<HttpStatusCode> ValidateEmailAsync(VerifyEmailModel model) => NoRoute();
        public Task<HttpStatusCode> ValidateVerificationCode(VerifyCodeModel model) => NoRoute();
        public Task<HttpStatusCode> GetSetContactAsync() => NoRoute();
        public Task<ConfirmPhoneNumberModel> EditPhoneNumber(ConfirmPhoneNumberModel model) => Task.FromResult<ConfirmPhoneNumberModel>(null);
        public Task<HttpStatusCode> VerifyPhoneNumber(VerifyPhoneNumberModel model) => NoRoute();
        public Task<HttpStatusCode> ValidateMarketingCodeAsync(VerifyMarketingCodeModel model) => NoRoute();
        public Task<HttpStatusCode> ForgotPasswordAsync(ForgotPasswordModel model) => NoRoute();
    }
}
