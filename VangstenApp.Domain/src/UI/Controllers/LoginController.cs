/*
 * Checks the login form and sends the e-mail plus an MD5 hash of the password to the login URL. An
 * "OK" reply in any case stores the account through ProfileManager and then tells the UI. Any
 * other reply text is shown as the error.
 */
using System;
using VangstenApp.Domain.Contracts;
using VangstenApp.Domain.UI.Contracts;
using Global.Data.Contracts;
using xBrainLab.Security.Cryptography;
using System.Threading.Tasks;
using VangstenApp.Domain.Urls;
using VangstenApp.Domain.Managers;

namespace VangstenApp.Domain.UI.Controllers
{
    public class LoginController: ControllerBase
    {
        private readonly ILoginUi _interface;
        public LoginController(ILoginUi uiInterface, ISqlWrapperProvider sqlProvider, IVangstenAppEnvironmentProvider environment): base(sqlProvider, environment, uiInterface)
        {
            _interface = uiInterface;
        }

        public async Task<bool> TryLogin()
        {
            string email = _interface.Email;
            string pw = _interface.Password;
            if (email.IndexOf(".") == -1 || email.IndexOf("@") == -1)
            {
                _interface.ShowToastDialog("Voer een geldig emailadres in");
                return false;
            }
            // At least five characters are required.
            if (string.IsNullOrEmpty(pw) || pw.Length < 5)
            {
                _interface.ShowToastDialog("Voer een wachtwoord van 5 tekens in");
                return false;
            }
            _interface.ShowProgressDialog("", "Gegevens controleren...");

            // Only this hash is sent and later saved with the account; the plain password goes no
            // further.
            string md5Pw = MD5.GetHashString(pw);

            var requester = new Requester(_environment);
            string result = await requester.PostResultAsync(Urls.Urls.Loginurl, $"email={Uri.EscapeDataString(email)}&md5pw={md5Pw}");
            // The reply body is the whole result. Only "OK", in any case, counts as success.
            if (!string.IsNullOrWhiteSpace(result) && result.ToUpper() == "OK")
            {
                var manager = new ProfileManager(_environment);
                // The account is saved before LoginOK, so it is already stored when the UI moves
                // on.
                await manager.SaveAccount(email, md5Pw);

                _interface.LoginOK();
                return true;
            }
            else
            {
                _interface.HideProgressDialog();
                // An empty reply is replaced by a generic message before being shown.
                if (string.IsNullOrEmpty(result)) result = "Er is een onbekende fout opgetreden.";
                _interface.ShowToastDialog(result);
                return false;
            }
        }
    }
}
