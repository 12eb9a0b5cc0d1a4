/*
 * Loads the buddy record for the UI's current user id into the buddy screen, including a picture
 * fetched over the network, and on save either stores the edited name and permissions or deletes
 * the buddy. The UI must supply UserId before Update or Save is called, since both key everything
 * on it. Save logs the action first, then writes or deletes, and always ends by calling Finish on
 * the UI.
 */
using System;
using System.Threading.Tasks;
using Global.Data.Contracts;
using VangstenApp.Domain.Data.Models;
using VangstenApp.Domain.Contracts;
using VangstenApp.Domain.Managers;
using VangstenApp.Domain.UI.Contracts;
using VangstenApp.Domain.UI.Controllers;
using VangstenApp.Domain.Urls;

namespace VangstenApp.Domain.UI.Controllers
{
    public class BuddyController: ControllerBase
    {
        readonly BuddyManager _manager;
        readonly IBuddyUI _interface;
        public BuddyController(IBuddyUI uiInterface, ISqlWrapperProvider sqlProvider, IVangstenAppEnvironmentProvider environment):
            base(sqlProvider, environment, uiInterface)
        {
            _interface = uiInterface;
            _manager = new BuddyManager(sqlProvider, environment);
        }

        public async Task Update()
        {
            // A zero user id means there is nothing to load, so the UI fields are left untouched.
            if (_interface.UserId == 0) { return; }
            BuddyModel b = _manager.WithId(_interface.UserId);
            if (b != null)
            {
                _interface.Name = b.FullName;
                _interface.CanSeeLocations = b.CanSeeLocations;
                _interface.CanSeePrivateData = b.CanSeePrivateData;
                // Active is stored as a number; only 1 shows as active, so 0 or any other value
                // shows as inactive.
                _interface.Active = b.Active == 1;
                Requester r = new Requester();
                // The picture is requested for BuddyUserId, not the UserId used for the lookup,
                // using POST and the 3000 timeout argument; a null stream leaves the current
                // picture in place.
                using(System.IO.Stream s = await r.GetStreamResultAsync(VangstenApp.Domain.Urls.Urls.UserPicUrl(b.BuddyUserId), 3000, "POST"))
                {
                    if (s != null) { _interface.SetPicFromStrm(s); }
                }
            }
        }

        public void Save()
        {
            Log(LogManager.EventType.ActionBuddySave);
            // An inactive buddy is deleted by user id instead of saved, so the name and permission
            // values are ignored in that case.
            if (_interface.Active)
            {
                _manager.Save(_interface.UserId, _interface.Name, _interface.CanSeeLocations, _interface.CanSeePrivateData);
            }
            else
            {
                _manager.DeleteFromUserId(_interface.UserId);
            }
            _interface.Finish();
        }
    }
}
