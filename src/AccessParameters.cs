using System;
using System.Threading.Tasks;
using Microsoft.Exchange.WebServices.Data;
using Microsoft.Identity.Client;

namespace ElroVel
{
    /// <summary>
    /// The Office 365 sign-in: one MSAL public client application for ClientId and TenantId, with
    /// the token, the account and the expiry that it got.
    /// </summary>
    public class AccessParameters
    {
        static readonly string[] Scopes = { "https://outlook.office365.com/EWS.AccessAsUser.All" };
        IPublicClientApplication application;

        public string _login_type { get; set; }
        public string ClientId { get; set; }
        public string TenantId { get; set; }
        public string Tenant_type { get; set; }
        public bool _delete_action { get; set; }
        public string currentmailbox { get; set; }
        public DateTimeOffset session_expire_time { get; set; }
        public ExchangeService exservices { get; set; }
        public AuthenticationResult authResult { get; set; }
        /// <summary>
        /// Where MSAL sends its requests; null for Microsoft's sign-in service.
        /// </summary>
        public IMsalHttpClientFactory HttpClientFactory { get; set; }

        /// <summary>
        /// Signs in with the device-code flow, which takes MFA; the code's message is shown on the
        /// console.
        /// </summary>
        public async Task<AuthenticationResult> GetAccessToken(AccessParameters parameters)
        {
            AuthenticationResult result = await parameters.Application()
                .AcquireTokenWithDeviceCode(Scopes, deviceCode =>
                {
                    Console.WriteLine(deviceCode.Message);
                    return System.Threading.Tasks.Task.CompletedTask;
                })
                .ExecuteAsync().ConfigureAwait(false);
            return parameters.Record(result);
        }

        /// <summary>
        /// Gets a fresh token for the account of result, silently, with a forced refresh.
        /// </summary>
        public async Task<AuthenticationResult> RefreshAccessToken(AuthenticationResult result, AccessParameters parameters)
        {
            AuthenticationResult refreshed = await parameters.Application()
                .AcquireTokenSilent(Scopes, result.Account)
                .WithForceRefresh(true)
                .ExecuteAsync().ConfigureAwait(false);
            return parameters.Record(refreshed);
        }

        IPublicClientApplication Application()
        {
            if (application == null)
            {
                application = PublicClientApplicationBuilder.Create(ClientId)
                    .WithAuthority(AzureCloudInstance.AzurePublic, TenantId)
                    .WithHttpClientFactory(HttpClientFactory)
                    .Build();
            }
            return application;
        }

        AuthenticationResult Record(AuthenticationResult result)
        {
            session_expire_time = result.ExpiresOn;
            currentmailbox = result.Account.Username;
            return result;
        }
    }
}
