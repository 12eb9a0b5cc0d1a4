/*
 * Sends an exception report to a remote logging URL as form-style parameters: the user name from
 * ProfileManager, the stack trace, the full exception text, extra information and the app
 * platform. The base is given a null wrapper, and every failure is swallowed, so a call never
 * throws back into the caller.
 */
using System;
using System.Threading.Tasks;
using VangstenApp.Domain.Contracts;
using VangstenApp.Domain.Urls;

namespace VangstenApp.Domain.Managers
{
    public class ExceptionManager : Api.ApiBase
    {
        public ExceptionManager(IVangstenAppEnvironmentProvider environment) : base(environment, null)
        {
        }

        public async Task LogExceptionAsync(Exception ex, string information)
        {
            try
            {
                var manager = new ProfileManager(EnvironmentProvider);

                var requester = new Requester(EnvironmentProvider);
                var url = Urls.Urls.LogException();
                // Text values are escaped with Uri.EscapeDataString, and a null stack trace or
                // null information becomes empty; the platform is appended unescaped.
                var queryString = string.Format("username={0}&trace={1}&exception={2}&information={3}&device={4}", Uri.EscapeDataString(manager.UserName), Uri.EscapeDataString(ex.StackTrace ?? string.Empty), Uri.EscapeDataString(ex.ToString()), Uri.EscapeDataString(information ?? string.Empty), EnvironmentProvider.AppPlatform);
                // The server's reply is ignored.
                await requester.PostResultAsync(url, queryString);
            }
            catch { }
        }
    }
}
