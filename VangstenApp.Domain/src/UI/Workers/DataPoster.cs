/*
 * Pushes local changes to the server in one pass, in a fixed order: session status, catches with
 * their pictures, buddies, baits and log events, each through its own manager. Progress text goes
 * to the injected label updater. Every step except the catch step returns at once when the
 * environment is offline. The catch step still counts pending catches while offline and reports
 * that count. DoWork returns whether any catch was sent during the life of this instance.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using VangstenApp.Domain.Contracts;
using VangstenApp.Domain.Data.Models;
using VangstenApp.Domain.Managers;
using VangstenApp.Domain.Managers.Contracts;
using VangstenApp.Domain.UI.Models;
using Global.Contracts;
using Global.UI.Contracts;

using Global.Data.Contracts;
using VangstenApp.Domain.Urls;

namespace VangstenApp.Domain.UI.Workers
{
    public class DataPoster
    {
        private readonly IVangstenAppEnvironmentProvider _environment;
        private readonly ISqlWrapperProvider _sqlWrapperProvider;
        private readonly ITextLabelUpdater _statusUpdater;
        private readonly IPictureUploader _uploader;

        /// <summary>
        /// Set for the length of DoWork; a call made while a pass is running returns false and does
        /// nothing.
        /// </summary>
        private bool _working;
        /// <summary>
        /// Set to true only in UpdateMyCatches and never cleared here, so once set, every later
        /// DoWork on this instance returns true.
        /// </summary>
        private bool _doRefreshMyCatches;

        public DataPoster(IVangstenAppEnvironmentProvider environment, ISqlWrapperProvider sql, ITextLabelUpdater updater, IPictureUploader uploader)
        {
            _environment = environment;
            _sqlWrapperProvider = sql;
            _statusUpdater = updater;
            _uploader = uploader;
        }

        public async Task<bool> DoWork()
        {
            if (_working) return false;
            _working = true;

            await UpdateSession();
            await UpdateMyCatches();
            await UpdateBuddies();
            await UpdateMyBaits();
            await UpdateLogEvents();

            _working = false;

            _statusUpdater.SetText(null, true);

            return _doRefreshMyCatches;
        }

        /// <summary>
        /// Sends bait removals before additions, one awaited call at a time. Status text is shown
        /// only when there is something to send.
        /// </summary>
        private async Task UpdateMyBaits()
        {
            if (_environment.IsOffline) return;

            var mngr = new BaitManager(_sqlWrapperProvider, _environment);

            var removeFromServer = mngr.MyBaitsForRemoteRemove().ToList();
            var addToServer = mngr.MyBaitsForRemoteAdd().ToList();
            
            if (removeFromServer.Any() || addToServer.Any())
            {
                _statusUpdater.SetText("Viskoffer bijwerken...");
                foreach (var update in removeFromServer)
                {
                    await mngr.RemoveRemoteAsync(update);
                }
                foreach (var update in addToServer)
                {
                    await mngr.AddRemoteAsync(update);
                }
                _statusUpdater.SetText("Viskoffer bijgewerkt."); 
            }
        }

        /// <summary>
        /// Sends buddy additions before deletions, the reverse of the order used for baits.
        /// </summary>
        private async Task UpdateBuddies()
        {
            if (_environment.IsOffline) return;

            var mngr = new BuddyManager(_sqlWrapperProvider, _environment);

            var addToServer = mngr.ForRemoteAdd().ToList();
            var toDelete = mngr.ForRemoteRemove().ToList();

            if (addToServer.Any() || toDelete.Any())
            {
                _statusUpdater.SetText("Vismaten bijwerken...");
                foreach (var update in addToServer)
                {
                    await mngr.RemoteAddAsync(update);
                }
                foreach (var update in toDelete)
                {
                    await mngr.RemoteDeleteAsync(update);
                }
                _statusUpdater.SetText("Vismaten bijgewerkt.");
            }
        }

        private async Task UpdateLogEvents()
        {
            if (_environment.IsOffline) return;

            var mngr = new LogManager(_sqlWrapperProvider, _environment);

            await mngr.ProcessToRemoteAsync();
        }

        /// <summary>
        /// Sends only a current session whose status is "start" or "stop". "start" is saved
        /// remotely as "active" and "stop" as "stopped"; any other status is left untouched.
        /// </summary>
        private async Task UpdateSession()
        {
            if (_environment.IsOffline) return;

            var mngr = new SessionManager(_sqlWrapperProvider, _environment);
            
            var session = mngr.Current();

            var statuses = new List<string>(new[] { "start", "stop" });

            if (session != null && statuses.Contains(session.Status))
            {
                _statusUpdater.SetText("Sessie bijwerken...");
                await mngr.SaveRemoteAsync(session, session.Status == "start" ? "active" : "stopped");
                _statusUpdater.SetText("Sessie bijgewerkt.");
            }
        }

        /// <summary>
        /// For each pending catch, saves it remotely to get a server id, stores that id locally,
        /// then uploads or clears its pictures and saves the picture state again.
        /// </summary>
        private async Task UpdateMyCatches()
        {
            var skipComplete = false;

            var mngr = new CatchManager(_sqlWrapperProvider,_environment);


            var updates = mngr.ForRemoteUpdate();
            var count = updates.Count;

            // With nothing pending, no status text is written, even when offline.
            if (count <= 0) return;

            if (_environment.IsOffline)
            {
                if (count > 0)
                {
                    // E.g. 1 gives "1 vangst klaar om te verzenden" and 3 gives "3 vangsten klaar
                    // om te verzenden".
                    _statusUpdater.SetText(string.Format("{0} {1} klaar om te verzenden", count, count == 1 ? "vangst" : "vangsten"), true);
                }
                return;
            }

            // Set before any server call, so DoWork reports true even if every remote save fails.
            _doRefreshMyCatches = true;

            // Pictures are scaled to at most this width, read from the global setting
            // "foto_maxbreed", 1200 when unset.
            var maxPicWidth = _environment.GetGlobalValueInt("foto_maxbreed", 1200);

            foreach (var update in updates)
            {
                _statusUpdater.SetText("Vangstgegevens opslaan...");

                var id = await mngr.SaveRemoteAsync(update);
                // A non-positive id means the remote save did not succeed; the catch's pictures
                // are then not processed in this pass.
                if (id > 0)
                {
                    update.RemoteId = id;
                    mngr.SaveLocal(update,false);

                    var allPictures = new PicturesModel(update.Picture);
                    var picsToUpdate = allPictures.GetPicturesToUpdateLocal();

                    if (picsToUpdate.Any())
                    {
                        var picsCount = picsToUpdate.Count();
                        foreach (var picture in picsToUpdate.OrderBy(q => q.Index))
                        {
                            // The counter is the picture's position in picsToUpdate plus one over
                            // the total, e.g. "(2/3)".
                            _statusUpdater.SetText(string.Format("Foto's bijwerken... ({0}/{1})", picsToUpdate.IndexOf(picture) + 1, picsCount));

                            // Built without an environment, so these requests write no debug
                            // output.
                            var requester = new Urls.Requester();

                            // "delete" in any casing asks the server to clear that slot. Only an
                            // "OK" reply empties the value. The upload path is skipped either way.
                            if (picture.Value.ToLower() == "delete")
                            {
                                if (await requester.PostResultAsync(Urls.Urls.Clearphoto(id, picture.Index) + "&" + mngr.AuthQuerystring, string.Empty) == "OK")
                                {
                                    picture.Value = "";
                                }
                                continue;
                            }
                            // The upload is tried a second time only when the first result is not
                            // "OK".
                            var msg = await _uploader.ProcessAsync(picture.Value, Urls.Urls.Uploadphoto(id, picture.Index, update.PictureIsPrivate) + "&" + mngr.AuthQuerystring, maxPicWidth);
                            if (msg != "OK") //mogelijk timeout, trying again
                            {
                                msg = await _uploader.ProcessAsync(picture.Value, Urls.Urls.Uploadphoto(id, picture.Index, update.PictureIsPrivate) + "&" + mngr.AuthQuerystring, maxPicWidth);
                            }

                            if (msg == "OK")
                            {
                                
                                // The upload URL asks for a separate completion step. The picture
                                // value becomes the catch id only when this completion call also
                                // returns "OK". A failed completion shows no message and does not
                                // set skipComplete.
                                msg = await requester.PostResultAsync(Urls.Urls.UploadphotoComplete(id, picture.Index, update.PictureIsPrivate) + "&" + mngr.AuthQuerystring, string.Empty);
                                if (msg == "OK")
                                {
                                    picture.Value = id.ToString();
                                }
                            }
                            else
                            {
                                // A failed upload suppresses the final "bijgewerkt" message, but
                                // the loop goes on with the next picture.
                                _statusUpdater.SetText("Kan foto niet uploaden.",true);
                                skipComplete = true;
                            }
                        }
                        update.Picture = allPictures.ToString();
                        // The flag passed is true when the updated model still holds pictures
                        // needing work.
                        mngr.SaveLocal(update, allPictures.GetPicturesToUpdateLocal().Any());
                    }
                }
            }
            if (!skipComplete)
            {
                _statusUpdater.SetText("Vangstgegevens bijgewerkt.");
            }
        }


    }
}
