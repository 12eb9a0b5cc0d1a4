/*
 * Drives the session screen through ISessionUI. UpdateAsync first syncs the user's sessions from
 * the server when needed, then shows either the locally active session or an empty new-session
 * form. Start checks the form and saves a new local session with status "start"; Stop marks the
 * active session "stop" and saves it again. The picker lists are fixed values, except the end
 * times, which depend on the end date already chosen, so DateEnd must be set before
 * GetEndTimeValues is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Global.Data.Contracts;
using VangstenApp.Domain.Contracts;
using VangstenApp.Domain.Data.Models;
using VangstenApp.Domain.Managers;
using VangstenApp.Domain.UI.Contracts;

namespace VangstenApp.Domain.UI.Controllers
{
    public class SessionController : ControllerBase
    {
        private readonly ISessionUI _interface;
        private readonly SessionManager _manager;

        public SessionController(ISessionUI uiInterface, ISqlWrapperProvider sqlProvider, IVangstenAppEnvironmentProvider environment) : base(sqlProvider, environment, uiInterface)
        {
            _interface = uiInterface;
            _manager = new SessionManager(sqlProvider, environment);
        }

        /// <summary>
        /// shows the active session, or a new one; forceSync fetches the sessions
        /// when the phone knows of an active session that is not in the db yet
        /// </summary>
        public async Task UpdateAsync(bool forceSync = false)
        {
            var syncManager = new SyncManager(_sqlProvider, _environment);
            using (var syncer = syncManager.GetMySessionsSyncer())
            {
                // A forced sync only stays forced when no active session is stored locally; once
                // one exists, the request falls back to the syncer's own ShouldUpdate.
                forceSync = forceSync && _manager.CurrentActive() == null;
                // When offline, no fetch happens at all, even when forced.
                if (!_environment.IsOffline && (syncer.ShouldUpdate || forceSync))
                {
                    _interface.ShowProgressDialog("Momentje", "Sessies ophalen...");
                    // Each progress text from the syncer is shown as both the title and the
                    // message of the dialog.
                    await syncer.UpdateList(forceSync, s => _interface.ShowProgressDialog(s, s));
                }
            }

            // Read after the sync, since the fetch may just have stored the active session.
            var current = _manager.CurrentActive();
            if (current != null)
            {
                _interface.CurrentSessionString = current.CurrentSessionString;
                _interface.ShowCurrentSession();
            }
            else
            {
                // A new form starts with today as the end date, which makes GetEndTimeValues begin
                // at the next full hour.
                _interface.DateEnd = _environment.Now.Date;
                _interface.ShowNewSession();
            }

            // Runs on every path, also when no progress dialog was shown.
            _interface.HideProgressDialog();
        }

        public bool Start()
        {
            if (!Verify()) return false;

            var now = _environment.Now;
            // Date and TimeStart come from the clock at the moment of starting (TimeStart as
            // "HH:mm"); the planned end and the other fields come from the form.
            var model = new SessionModel
            {
                UserId = _environment.UserId,
                Date = now.Date,
                DateEnd = _interface.DateEnd,
                TimeStart = now.ToString("HH:mm"),
                TimeEnd = _interface.TimeEnd,
                Rods = _interface.Rods,
                Species = _interface.Species,
                Comments = _interface.Comments,
                LatLong = _interface.LatLong,
                Status = "start",
                Active = 1
            };
            return _manager.SaveLocal(model);
        }

        public bool Stop()
        {
            var model = _manager.CurrentActive();
            // Without an active session there is nothing to stop, so it returns false and saves
            // nothing.
            if (model == null) return false;

            // the planned end stays: DataPoster only posts a session within its timeframe
            model.Status = "stop";
            return _manager.SaveLocal(model);
        }

        public List<string> GetSpeciesValues()
        {
            return Settings.Global.Species.ToList();
        }

        public List<string> GetRodsValues()
        {
            return new[] { "1 hengel", "2 hengels", "3 hengels", "4 hengels" }.ToList();
        }

        public List<string> GetEndDateValues()
        {
            // Three end-date choices in Dutch: today, tomorrow and the day after tomorrow.
            return new[] { "Vandaag", "Morgen", "Overmorgen" }.ToList();
        }

        public List<string> GetEndTimeValues()
        {
            var output = new List<string>();
            var now = _environment.Now;
            // If the end date is today, the hours start after the current one; otherwise,
            // including a null DateEnd, they start at 0. Example: at 14:20 today the list is
            // "15:00" through "23:00" and then "23:59". At 23:40 today the loop adds nothing, so
            // only "23:59" is left. Hours carry no leading zero, as in "9:00".
            int beginHour = _interface.DateEnd == now.Date ? now.Hour + 1 : 0;
            for (int q = beginHour; q <= 23; q++)
            {
                output.Add(q + ":00");
            }
            output.Add("23:59");
            return output;
        }

        private bool Verify()
        {
            if (!VerifyString(_interface.Species, "Selecteer een doelsoort")) return false;
            if (!VerifyString(_interface.TimeEnd, "Selecteer een eindtijd")) return false;
            // This needs DateEnd to be set, and TimeEnd must be text that TimeSpan.Parse accepts,
            // such as the "15:00" or "23:59" from GetEndTimeValues. Example: at 14:50 today an end
            // of 15:00 passes, while 14:00 shows the toast and fails.
            if (_interface.DateEnd.Value.Date + TimeSpan.Parse(_interface.TimeEnd) <= _environment.Now)
            {
                VerifyError = "De eindtijd is al voorbij, kies een latere eindtijd";
                _interface.ShowToastDialog(VerifyError);
                return false;
            }
            return true;
        }
    }
}
