/*
 * Edits the user's profile. Update copies the stored profile fields into the form, optionally
 * refreshing them from the server first. SaveAsync validates the form, posts the fields to the
 * profile URL with the auth query string appended, and then uploads a newly chosen picture if
 * there is one. A save counts as successful only when the server answers "true" for the fields
 * and, when a picture was picked, also for the upload; only then is the profile re-read and the
 * screen finished. GetStates and GetGenders supply fixed lists of choices.
 */
using System;
using System.Threading.Tasks;
using Global.Data.Contracts;
using VangstenApp.Domain.Contracts;
using VangstenApp.Domain.Managers;
using VangstenApp.Domain.Urls;
using VangstenApp.Domain.Managers.Contracts;
using VangstenApp.Domain.UI.Contracts;
using VangstenApp.Domain.UI.Controllers;

namespace VangstenApp.Domain.UI.Controllers
{
    public class ProfileController: ControllerBase
    {
        readonly ProfileManager _manager;
        readonly IProfileUI _interface;
        readonly IPictureUploader _uploader;
        public ProfileController(IProfileUI uiInterface, ISqlWrapperProvider sqlProvider, IVangstenAppEnvironmentProvider environment, IPictureUploader uploader): base(sqlProvider, environment, uiInterface)
        {
            _interface = uiInterface;
            _uploader = uploader;
            _manager = new ProfileManager(environment);
        }

        public async Task Update(bool getOnline = false)
        {
            if (getOnline)
            {
                await _manager.UpdateProfileInfo();
            }
            _interface.FirstName = _manager.UserFirstName;
            _interface.LastName = _manager.UserLastName;
            _interface.State = _manager.UserState;
            _interface.City = _manager.UserCity;
            _interface.Bio = _manager.UserBio;
            _interface.Equipment = _manager.UserEquipment;
            // The stored picture is shown only when one exists and the user has not picked a new
            // one, so a refresh does not hide a pending new picture.
            if (_manager.HasLocalProfilePic && String.IsNullOrEmpty(_interface.NewPictureUri))
            {
                _interface.ShowLocalPicture();
            }
        }

        public async Task SaveAsync()
        {
            bool result = false;
            bool ok = Verify();
            // Logging happens before the early return, so failed validations are logged too, along
            // with whatever VerifyError holds after Verify.
            Log(LogManager.EventType.ActionProfileSave, VerifyError);
            if (!ok) { return; }
            
            var r = new Requester();
            // The fields go into the requester's query string, which is sent as the POST body,
            // while the auth query string goes on the URL itself.
            r.AddQs("firstname", _interface.FirstName);
            r.AddQs("lastname", _interface.LastName);
            r.AddQs("state", _interface.State);
            r.AddQs("city", _interface.City);
            r.AddQs("bio", _interface.Bio);
            r.AddQs("equipment", _interface.Equipment);
            _interface.ShowProgressDialog("Momentje...", "Je profiel wordt opgeslagen.");
            string url = String.Format("{0}?{1}",
                                       Urls.Urls.UpdateProfile(),
                                       _manager.AuthQuerystring);
            string ws_result = await r.PostResultAsync(url, r.QueryString);
            // The reply is lowercased before comparing, so "True" or "TRUE" also count; a null or
            // empty reply leaves result false and skips the picture upload.
            if (!String.IsNullOrEmpty(ws_result) && ws_result.ToLower() == "true")
            {
                if (!String.IsNullOrEmpty(_interface.NewPictureUri))
                {

                    // The avatar_maxbreed global value, 200 by default, is passed to the uploader
                    // as the maximum picture dimension.
                    int maxdim = _environment.GetGlobalValueInt("avatar_maxbreed", 200);
                    string upload_result = await _uploader.ProcessAsync(_interface.NewPictureUri, Urls.Urls.UpdateProfilePic() + "?" + _manager.AuthQuerystring, maxdim);
                    result = (!String.IsNullOrEmpty(upload_result) && upload_result.ToLower() == "true");
                }
                else
                {
                    result = true;
                }
            }
            // On failure the dialog is only hidden and the form stays open with the entered
            // values; no error message is shown here.
            if (result)
            {
                await _manager.UpdateProfileInfo();
                _interface.HideProgressDialog();
                _interface.Finish();
            }
            _interface.HideProgressDialog();
        }

        bool Verify()
        {
            // First name and state are the only required fields; checking stops at the first one
            // that fails, and each passes its own message to VerifyString.
            if (!VerifyString(_interface.FirstName, "Vul je voornaam in")) { return false; }
            if (!VerifyString(_interface.State, "Selecteer je provincie")) { return false; }
            return true;
        }

        public string[] GetStates()
        {
            // A new array is built on each call: twelve provinces followed by one entry for
            // outside the country, thirteen items in all.
            return "Drenthe,Flevoland,Friesland,Gelderland,Groningen,Limburg,Noord-Brabant,Noord-Holland,Overijssel,Utrecht,Zeeland,Zuid-Holland,[Buiten NL]".Split(',');
        }

        public string[] GetGenders()
        {
            // A new two-item array is built on each call.
            return "Man,Vrouw".Split(',');
        }
    }
}
