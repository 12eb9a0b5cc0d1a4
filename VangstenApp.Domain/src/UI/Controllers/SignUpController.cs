/*
 * Checks the sign-up form and posts e-mail, first name and last name, each URL-escaped, to the
 * sign-up URL. An "OK" reply in any case calls SignupOK, and any other reply text is shown as a
 * toast. A missing first name is reported before a bad e-mail address, and only one message is
 * shown.
 */
using System;
using VangstenApp.Domain.Contracts;
using VangstenApp.Domain.UI.Contracts;
using Global.Data.Contracts;
using System.Threading.Tasks;
using VangstenApp.Domain.Urls;

namespace VangstenApp.Domain.UI.Controllers
{
	public class SignUpController: ControllerBase
    {
        private readonly ISignupUi _interface;
        public SignUpController(ISignupUi uiInterface, ISqlWrapperProvider sqlProvider, IVangstenAppEnvironmentProvider environment): base(sqlProvider, environment, uiInterface)
        {
            _interface = uiInterface;
        }

        public async Task<bool> TrySignup()
        {
            string email = _interface.Email;
            string firstName = _interface.FirstName;
            string lastName = _interface.LastName;

            if (string.IsNullOrEmpty(firstName))
            {
                _interface.ShowToastDialog("Voer je voornaam in");
            }
            else if (email.IndexOf(".") == -1 || email.IndexOf("@") == -1)
            {
                _interface.ShowToastDialog("Voer een geldig emailadres in");
            }
            else
            {
                _interface.ShowProgressDialog("", "Inschrijving verwerken...");

                // This Requester is built without the environment, unlike the one in
                // LoginController.
                var requester = new Requester();
                string result = await requester.PostResultAsync(Urls.Urls.Signup, $"email={Uri.EscapeDataString(email)}&voornaam={Uri.EscapeDataString(firstName)}&achternaam={Uri.EscapeDataString(lastName)}");
                // The dialog is hidden before the reply is examined, so it closes in both
                // outcomes.
                _interface.HideProgressDialog();

                if (!string.IsNullOrWhiteSpace(result) && result.ToUpper() == "OK")
                {
                    _interface.SignupOK();
                }
                else
                {
                    _interface.ShowToastDialog(result);
                }
            }
            return false;
        }
    }
}
