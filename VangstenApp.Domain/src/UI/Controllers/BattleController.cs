/*
 * Drives the battle screen. It finds the current battle (by id, else the locally active one, else
 * a pending invite from the server), fetches its online status, stores that status locally and
 * picks the view and labels for invited, accepted, finished or canceled. Start, cancel and accept
 * each save locally first and only then remotely. Start and accept finish by running UpdateAsync
 * again, so the screen shows the new state. Validation, VerifyError and event logging come from
 * ControllerBase, which also holds the SQL and environment providers used to build the sync,
 * profile and battle managers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using VangstenApp.Domain.Contracts;
using VangstenApp.Domain.UI.Contracts;
using Global.Data.Contracts;
using VangstenApp.Domain.Managers;
using VangstenApp.Domain.Data.Models;
using VangstenApp.Domain.Settings;

namespace VangstenApp.Domain.UI.Controllers
{
    public class BattleController : ControllerBase
    {
        private readonly IBattleUI _interface;
        private readonly BattleManager _manager;
        /// <summary>
        /// When nonzero, GetCurrentBattle loads this specific battle instead of the active one.
        /// </summary>
        private readonly int _id;

        public BattleController(IBattleUI uiInterface, ISqlWrapperProvider sqlProvider, IVangstenAppEnvironmentProvider environment, int id) : base(sqlProvider, environment, uiInterface)
        {
            _interface = uiInterface;
            _manager = new BattleManager(sqlProvider, environment);
            _id = id;
        }

        public async Task UpdateAsync()
        {
            var syncManager = new SyncManager(_sqlProvider, _environment);
            // The buddy syncer is disposed when this block ends, before any battle lookup starts.
            // The sync is only awaited when the syncer reports it is due.
            using (var syncer = syncManager.GetBuddySyncer())
            {
                if (syncer.ShouldUpdate)
                {
                    _interface.ShowProgressDialog("Momentje", "De database wordt bijgewerkt...");
                    //eerst even vismaten bijwerken
                    await syncer.UpdateList(false, s => _interface.ShowProgressDialog(s, s));

                }
            }

            _interface.ShowProgressDialog("Momentje", "Battlestatus ophalen...");

            // The local lookup comes first. The server is only asked for an invite when nothing is
            // found locally.
            _interface.ActiveBattle = GetCurrentBattle();

            var profile = new ProfileManager(_environment);
            int myId = profile.UserId;

            if (_interface.ActiveBattle == null)
            {
                _interface.ActiveBattle = await _manager.GetMyInviteAsync();
            }

            if (_interface.ActiveBattle != null)
            {
                // The server status overwrites the local one and is saved before any branch runs.
                // The local copy therefore follows the server even for a status none of the
                // branches below handle; in that case only the progress dialog is hidden.
                var status = await _manager.GetOnlineStatusAsync(_interface.ActiveBattle);
                _interface.ActiveBattle.Status = status.Status;
                await Task.Run(() => _manager.SaveLocal(_interface.ActiveBattle));

                if (status.Status == "invited")
                {

                    _interface.SetSubTitle(_interface.ActiveBattle.GameString);

                    // The text depends on who is viewing: the opponent is told they were
                    // challenged, the challenger is told to wait.
                    if (_interface.ActiveBattle.OpponentId == myId)
                    {
                        _interface.SetStatusLabel($"Je bent uitgedaagd voor een battle. Tijd om te bepalen wie de beste visser is!");
                    }
                    else
                    {
                        _interface.SetStatusLabel($"Je vismaat heeft de uitdaging nog niet geaccepteerd. Je kunt later terugkeren naar dit scherm via de Battle knop.");
                    }
                    // The flag is true when the current user is the challenger, so the UI can
                    // offer the challenger's variant of the invited view.
                    _interface.ShowInvitedBattle(_interface.ActiveBattle.ChallengerId == myId);

                }
                else if (status.Status == "accepted")
                {
                    _interface.ShowBattleScores(status);
                    // WinnerUserId 0 means the scores are level. Any other id is compared with the
                    // challenger, and every id that is not the challenger's is treated as the
                    // opponent leading.
                    if (status.WinnerUserId == 0)
                    {
                        _interface.SetScoreLabel($"De stand is gelijk... blijft deze battle onbeslist? Nog {status.TimeRemaining}!");
                    }
                    else if (status.WinnerUserId == _interface.ActiveBattle.ChallengerId)
                    {
                        _interface.SetScoreLabel($"{_interface.ActiveBattle.ChallengerName} gaat op kop! Je hebt nog {status.TimeRemaining} {_interface.ActiveBattle.OpponentName}...");
                    }
                    else
                    {
                        _interface.SetScoreLabel($"{_interface.ActiveBattle.OpponentName} neemt de leiding! {_interface.ActiveBattle.ChallengerName} heeft nog {status.TimeRemaining}...");
                    }

                }
                else if (status.Status == "finished")
                {
                    _interface.ShowBattleScores(status);
                    // The winner is decided the same way as in the accepted branch, with
                    // final-result wording.
                    if (status.WinnerUserId == 0)
                    {
                        _interface.SetScoreLabel("Uitslag: gelijkspel. Deze battle is onbeslist... dat vraagt om een rematch!");
                    }
                    else if (status.WinnerUserId == _interface.ActiveBattle.ChallengerId)
                    {
                        _interface.SetScoreLabel($"Uitslag: {_interface.ActiveBattle.ChallengerName} heeft gewonnen! Volgende keer beter {_interface.ActiveBattle.OpponentName}...");
                    }
                    else
                    {
                        _interface.SetScoreLabel($"Uitslag: {_interface.ActiveBattle.OpponentName} wint! Krijgt {_interface.ActiveBattle.ChallengerName} nog een volgende kans?");
                    }
                }
                else if (status.Status == "canceled")
                {

                    _interface.SetSubTitle(_interface.ActiveBattle.GameString);
                    _interface.SetStatusLabel($"De battle is geannuleerd.");
                    _interface.ShowCanceledBattle();
                }

            }
            else
            {
                // With no battle at all, the new-battle form is opened with the current moment as
                // its end date.
                _interface.EndDate = _environment.Now;
                _interface.ShowNewBattle();
            }

            _interface.HideProgressDialog();
        }

        /// <summary>
        /// A nonzero _id wins. The result is whatever the manager returns, which callers treat as
        /// possibly null.
        /// </summary>
        private BattleModel GetCurrentBattle()
        {
            if (_id != 0)
            {
                return _manager.WithId(_id);
            }
            else
            {
                return _manager.Active();
            }
        }

        public async Task StartBattleAsync()
        {
            //start battle remote
            bool verified = Verify();
            // The outcome is logged whether or not the checks pass. On failure VerifyError holds
            // the message of the check that failed.
            Log(Managers.LogManager.EventType.ActionBattleInvite, VerifyError);
            if (verified)
            {
                ProfileManager profile = new ProfileManager(_environment);
                string myName = profile.UserFirstName;


                // Opponents joins the challenger's first name and the opponent name with '#'. Date
                // is today without a time part.
                var model = new BattleModel
                {
                    Status = "invited",
                    ChallengerId = profile.UserId,
                    Date = _environment.Now.Date,
                    EndDate = _interface.EndDate,
                    EndTime = _interface.EndTime,
                    Species = _interface.Species,
                    OpponentId = _interface.OpponentId,
                    Opponents = $"{myName}#{_interface.OpponentName}",
                    Type = _interface.BattleType,
                    Description = _interface.DescriptionText
                };
                // Only after a successful local save is the battle read back with Active(), so the
                // object sent to the server is the stored one.
                if (await Task.Run(() => _manager.SaveLocal(model)))
                {
                    _interface.ActiveBattle = _manager.Active();
                    // UpdateAsync runs whatever the remote save returns, and its status fetch then
                    // shows the server's view.
                    await _manager.SaveRemoteAsync(_interface.ActiveBattle);
                    await UpdateAsync();
                }
            }
        }

        public async Task CancelBattleAsync()
        {
            // The event is logged before the lookup, so it is recorded even when there is no
            // battle to cancel.
            Log(Managers.LogManager.EventType.ActionBattleCancel);
            var model = GetCurrentBattle();
            if (model == null) return;

            model.Status = "canceled";
            // The remote save only runs after a local success. The screen closes only when both
            // succeed; otherwise it stays open with no message.
            bool ok = await Task.Run(() => _manager.SaveLocal(model));
            if (ok) ok = await _manager.SaveRemoteAsync(model);
            if (ok)
            {
                _interface.Finish();
            }
        }

        public async Task AcceptBattleAsync()
        {
            Log(Managers.LogManager.EventType.ActionBattleAccept);

            var model = GetCurrentBattle();
            // A missing battle is reported and the screen is refreshed. UpdateAsync then falls
            // back to an invite or the new-battle form.
            if (model == null)
            {
                _interface.ShowToastDialog("Deze battle is al beëindigd.");
                await UpdateAsync();
                return;
            }

            model.Status = "accepted";
            bool ok = await Task.Run(() => _manager.SaveLocal(model));
            if (ok) ok = await _manager.SaveRemoteAsync(model);
            if (ok) await UpdateAsync();
        }

        public List<string> GetEndDateValues()
        {
            return (new[] { "Vandaag", "Morgen", "Overmorgen", "Nog later" }).ToList();
        }

        public List<string> GetEndTimeValues()
        {
            var output = new List<string>();
            var now = _environment.Now;
            // If the end date equals today's date, hours start after the current one. At 14:20
            // this gives 15:00 … 23:00 plus 23:59. For other days it gives 0:00 … 23:00 plus
            // 23:59. At 23:xx today the loop range is empty and only 23:59 remains. Hours are not
            // zero-padded, so the list holds "9:00".
            int beginHour = _interface.EndDate == now.Date ? now.Hour + 1 : 0;
            for (int q = beginHour; q <= 23; q++)
            {
                output.Add(q.ToString() + ":00");
            }
            output.Add("23:59");
            return output;
        }

        public List<string> GetSpeciesValues()
        {
            // ToList returns a new list each call, so callers can change it without touching the
            // settings array.
            return Settings.Global.Species.ToList();
        }

        public List<string> GetTypeValues()
        {
            return Settings.Global.BattleTypes.ToList();
        }

        /// <summary>
        /// Checks stop at the first failure, which shows its toast and sets VerifyError. The order
        /// is opponent, species, battle type, end time. String values containing "..." count as
        /// unselected.
        /// </summary>
        private bool Verify()
        {
            if (!VerifyInt(_interface.OpponentId, "Selecteer een vismaat")) return false;
            if (!VerifyString(_interface.Species, "Selecteer een vissoort")) return false;
            if (!VerifyString(_interface.BattleType, "Selecteer een wedstrijdtype")) return false;
            if (!VerifyString(_interface.EndTime, "Selecteer een eindtijd")) return false;
            return true;
        }
    }
}
