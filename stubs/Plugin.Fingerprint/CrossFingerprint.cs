// Stand-in for the Plugin.Fingerprint package: the sensor is the device's (IsEnrolled, Scan).
using System;
using System.Threading.Tasks;
using Plugin.Fingerprint.Abstractions;

namespace Plugin.Fingerprint.Abstractions
{
    public enum FingerprintAuthenticationResultStatus { Succeeded, Failed, NotAvailable, NoFingerprint }

    public class FingerprintAuthenticationResult
    {
        public FingerprintAuthenticationResultStatus Status { get; set; }
        public bool Authenticated => Status == FingerprintAuthenticationResultStatus.Succeeded;
    }

    public class AuthenticationRequestConfiguration
    {
        public AuthenticationRequestConfiguration(string title, string reason)
        {
            Title = title;
            Reason = reason;
        }

        public string Title { get; }
        public string Reason { get; }
        public bool AllowAlternativeAuthentication { get; set; }
    }

    public interface IFingerprint
    {
        Task<bool> IsAvailableAsync(bool allowAlternativeAuthentication = false);
        Task<FingerprintAuthenticationResult> AuthenticateAsync(AuthenticationRequestConfiguration authRequestConfig);
    }
}

namespace Plugin.Fingerprint
{
    public static class CrossFingerprint
    {
        public static bool IsEnrolled = true;
        public static Func<AuthenticationRequestConfiguration, Task<bool>> Scan;

        public static IFingerprint Current { get; } = new Sensor();

        class Sensor : IFingerprint
        {
            /// <summary>
            /// Unlike the package, this ignores the argument and checks no hardware, reporting only
            /// IsEnrolled.
            /// </summary>
            public Task<bool> IsAvailableAsync(bool allowAlternativeAuthentication = false) => Task.FromResult(IsEnrolled);

            public async Task<FingerprintAuthenticationResult> AuthenticateAsync(AuthenticationRequestConfiguration authRequestConfig)
            {
                var scan = Scan;
                // Unlike the package, no system dialog appears: the result is NoFingerprint when
                // nothing is enrolled, otherwise Scan's answer, and Failed when Scan is unset.
                var status = !IsEnrolled ? FingerprintAuthenticationResultStatus.NoFingerprint
                    : scan != null && await scan(authRequestConfig) ? FingerprintAuthenticationResultStatus.Succeeded
                    : FingerprintAuthenticationResultStatus.Failed;
                return new FingerprintAuthenticationResult { Status = status };
            }
        }
    }
}
