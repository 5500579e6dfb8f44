/*
 * Signs in through the window with a five-minute token lifetime, checks that clicking button16
 * replaces the service's credentials and shows the new expiry, then checks that an import run
 * replaces them again.
 */
using System;
using Microsoft.Exchange.WebServices.Data;
using StandIns;
using Xunit;

namespace ElroVel.Tests
{
    public class SignInTests
    {
        [Fact]
        public void TheRefreshButtonAndAnUploadNearExpiryRenewTheToken()
        {
            Sources sources = new Sources();
            sources.Message("box/Inbox", "a.eml", "one");
            sources.Message("box/Inbox", "b.eml", "two");
            using (Window window = new Window("office365", "--url", sources.Store, "--mfa", "--client-id", "0c5a7d4e-1f2b-4c3d-9e8f-7a6b5c4d3e2f",
                "--tenant-id", "contoso.test", "--sign-in", "local", "--user", "admin@contoso.test", sources.Folder("box")))
            {
                AccessParameters access = window.Get<AccessParameters>("_access_paramiter");
                ExchangeService service = window.Get<ExchangeService>("exservices");
                // The credentials checked below are read from the form's service, so it must be
                // the very object the access parameters hold.
                Assert.Same(service, access.exservices);
                ((SignInService)access.HttpClientFactory).Lifetime = TimeSpan.FromMinutes(5);

                // Kept by reference: a renewal shows up as a different credentials object.
                ExchangeCredentials signedIn = service.Credentials;
                window.Click("button16");
                Window.WaitFor(() => service.Credentials != signedIn && window.Text("labelTokan").Contains("Expire"));
                Assert.StartsWith("admin@contoso.test Tokan Expire Time : " + access.session_expire_time.LocalDateTime + " (Minute :", window.Text("labelTokan"));
                // The 4 to 6 minute window brackets the 5-minute lifetime with slack for elapsed
                // time.
                Assert.InRange(access.session_expire_time - DateTimeOffset.Now, TimeSpan.FromMinutes(4), TimeSpan.FromMinutes(6));

                ExchangeCredentials refreshed = service.Credentials;
                window.ImportNow();
                // ImportNow has already waited for the run to end.
                Window.WaitFor(() => service.Credentials != refreshed);
            }
        }
    }
}
