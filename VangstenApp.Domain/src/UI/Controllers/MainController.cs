/*
 * Drives the main screen: construction runs the version updates and sets the URL test flag from
 * the testmode global value, and each resume verifies credentials, posts pending local changes and
 * refreshes the status display. The steps in MainUIResume run in a fixed order: profile info is
 * pushed to the UI after credential verification and again after posting, and the status updater
 * runs last. The _started flag makes RefreshScopes run only on resumes after the first one.
 * Dispose releases the base resources and then drops the held references.
 */
using System;
using System.Threading.Tasks;
using Global.Contracts;
using Global.Data.Contracts;
using VangstenApp.Domain.Contracts;
using VangstenApp.Domain.Managers;
using VangstenApp.Domain.Managers.Contracts;
using VangstenApp.Domain.Urls;
using VangstenApp.Domain.UI.Contracts;
using VangstenApp.Domain.UI.Controllers;
using VangstenApp.Domain.UI.Workers;

namespace VangstenApp.Domain.UI.Controllers
{
    public class MainController : ControllerBase, IDisposable
    {
        IPictureUploader _uploader;
        IMainUI _interface;
        StatusUpdater _updater;

        public override void Dispose()
        {
            base.Dispose();
            _uploader = null;
            _interface = null;
            _updater = null;
        }

        public MainController(ISqlWrapperProvider sqlProvider, IVangstenAppEnvironmentProvider environmentProvider, IMainUI uiInterface, IPictureUploader uploader): base(sqlProvider, environmentProvider, uiInterface)
        {
            _uploader = uploader;
            _interface = uiInterface;
            _updater = new StatusUpdater(_environment, _sqlProvider, _interface);
            AppVersionManager.DoVersionUpdates(_environment, _sqlProvider);
            // TestMode is set through the Urls type itself, so it affects every URL built
            // afterwards; only a testmode value of 1 turns it on, and the default 0 turns it off.
            Urls.Urls.TestMode = (environmentProvider.GetGlobalValueInt("testmode", 0) == 1);
        }

        public async Task MainUIResume(Action updateProfileInfo, Action refreshMyCatches)
        {
            // On the first resume _started is still false, so scopes are not refreshed; it becomes
            // true even when the credential check returned early because the device was offline.
            if (_started)
            {
                _interface.RefreshScopes();
            }
            await VerifyCredentialsAndUpdateProfileAsync();
            updateProfileInfo();
            _started = true;
            await PostAndUpdate(refreshMyCatches);
            updateProfileInfo();
            UpdateMainStatus();
        }

        async Task PostAndUpdate(Action refreshMyCatches) 
        {
            // refreshMyCatches runs only when the poster reports true; without a connection
            // PostChanges returns false before any poster is created.
            if (await PostChanges())
            {
                refreshMyCatches();
            }
        }

        public async Task VerifyCredentialsAndUpdateProfileAsync()
        {
            // The whole check is skipped when offline or not connected; credentials are verified
            // before the profile info is fetched.
            if (_environment.IsOffline || !_environment.IsConnected) { return; }
            ProfileManager pfm = new ProfileManager(_environment);
            await pfm.VerifyCredentials();
            await pfm.UpdateProfileInfo();
        }

        public async Task<bool> PostChanges()
        {
            if (!_environment.IsConnected) { return false; }
            DataPoster dp = new DataPoster(_environment, _sqlProvider, _interface, _uploader);
            return await dp.DoWork();
        }

        public void UpdateMainStatus()
        {
            // The status updater is run with a null argument.
            _updater.DoWork(null);
        }

        bool _started;
    }
}
