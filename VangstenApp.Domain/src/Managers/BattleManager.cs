/*
 * Keeps battle records in a local store opened from "battles.db" and syncs them with a remote
 * service over HTTP. Most local queries keep only rows for the environment's current user and sort
 * newest first, so a single-result query returns the latest match. Remote calls append the auth
 * query string to a URL, post it, and map the XML or integer reply onto a BattleModel that is then
 * written back to the local store. Every public method catches all exceptions and returns null,
 * false or an empty sequence instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Global.Contracts;
using Global.Data.Contracts;
using Global.Data.Xml;
using Global.Mapper;
using VangstenApp.Domain.Contracts;
using VangstenApp.Domain.Data.Models;
using VangstenApp.Domain.Urls;

namespace VangstenApp.Domain.Managers
{
    public class BattleManager : Api.ApiBase
    {
        private readonly IDataProvider<BattleModel> _connection;

        public BattleManager(ISqlWrapperProvider wrapper, IVangstenAppEnvironmentProvider environment) : base(environment, wrapper)
        {
            // Every query and write in this class goes through this provider over the battles.db
            // store.
            _connection = new Global.Data.DataProvider<BattleModel>(wrapper.GetWrapper(environment, "battles.db"));
        }

        public BattleModel WithId(int id)
        {
            try
            {
                // Matches on the local Id only, with no filter on the current user; any exception
                // gives null.
                return _connection.SingleOrDefault(q => q.Id == id);
            }
            catch { }

            return null;
        }

        public IEnumerable<BattleModel> GetAllNotCanceled()
        {
            try
            {
                // Status is compared as an exact string, so only "canceled" is dropped; results
                // come highest local Id first.
                return _connection.Find(q => q.UserId == EnvironmentProvider.UserId && q.Status != "canceled").OrderByDescending(q => q.Id);
            }
            catch { }

            return Enumerable.Empty<BattleModel>();
        }

        public IEnumerable<BattleModel> Search(string text)
        {
            Log(LogManager.EventType.ActionSearch, string.Format("battles-{0}", text));

            try
            {
                // Both names are compared case-insensitively by substring. ToList forces
                // evaluation inside the try, so a null text or a null name fails here and yields
                // an empty sequence rather than throwing later in the caller's loop.
                return GetAllNotCanceled().Where(q => q.OpponentName.ToLower().Contains(text.ToLower()) || q.ChallengerName.ToLower().Contains(text.ToLower())).ToList();
            }
            catch { }

            return Enumerable.Empty<BattleModel>();
        }

        public BattleModel ForRemoteUpdate()
        {
            try
            {
                // Only these three status strings qualify; "cancel" is a different value from the
                // "canceled" that GetAllNotCanceled and Active exclude.
                var statuses = new[] { "invite", "accept", "cancel" };

                // Date orders the rows and the higher Id breaks ties on equal dates; with no match
                // FirstOrDefault gives null.
                return _connection.Find(q => q.UserId == EnvironmentProvider.UserId && statuses.Contains(q.Status))
                    .OrderByDescending(q => q.Date)
                    .ThenByDescending(q => q.Id)
                    .FirstOrDefault();
            }
            catch { }

            return null;
        }

        public BattleModel Active()
        {
            try
            {
                // Every status except these two counts as active, so "invite", "accept" or
                // "cancel" rows are all returned here.
                var statuses = new[] { "canceled", "finished" };

                return _connection.Find(q => q.UserId == EnvironmentProvider.UserId && !statuses.Contains(q.Status))
                    .OrderByDescending(q => q.Date)
                    .ThenByDescending(q => q.Id)
                    .FirstOrDefault();
            }
            catch { }

            return null;
        }

        public async Task<BattleModel> Invite()
        {
            return await GetMyInviteAsync();
        }

        public async Task<BattleStatusModel> GetOnlineStatusAsync(BattleModel model)
        {
            try
            {
                var requester = new Requester();
                // The auth query string is joined with '&' here, unlike the '?' used for the
                // invite and update URLs.
                var url = string.Format("{0}&{1}", Urls.Urls.GetBattle(model.RemoteId), AuthQuerystring);
                var result = await requester.PostResultAsync(url, requester.QueryString);

                if (!string.IsNullOrEmpty(result))
                {
                    var returnResult = new BattleStatusModel();
                    var root = new XmlParser(result).Root();
                    if (root != null)
                    {
                        // XML values are parsed with nl-NL culture, where the decimal separator is
                        // a comma. The winner and status are then copied onto the caller's model
                        // and saved, so local queries see the remote state.
                        new AutoMapper(returnResult, new XmlPropertyProvider(root, typeof(BattleStatusModel)), new CultureInfo("nl-NL")).CopyProperties(true);
                        model.WinnerId = returnResult.WinnerUserId;
                        model.Status = returnResult.Status;
                        SaveLocal(model);

                        return returnResult;
                    }
                }
            }
            catch { }

            // Reached on an empty reply, a missing XML root or any exception.
            return null;
        }

        public async Task<BattleModel> GetMyInviteAsync()
        {
            try
            {
                EnvironmentProvider.Debug("Looking for battle invite");
                var requester = new Requester(EnvironmentProvider);
                var url = string.Format("{0}?{1}", Urls.Urls.GetBattleInvite(), AuthQuerystring);
                var result = await requester.PostResultAsync(url, requester.QueryString);
                EnvironmentProvider.Debug("Battle invite result: {0}", result);

                if (!string.IsNullOrEmpty(result))
                {
                    var mapper = new XmlMapper<BattleModel>(result, new CultureInfo("nl-NL"));
                    var item = mapper.GetItem();
                    // A RemoteId of zero or less is treated as no invite and nothing is saved.
                    if (item != null && item.RemoteId > 0)
                    {
                        // After saving, Active() rereads the store, so the result is the user's
                        // newest active battle, which need not be the mapped item.
                        await Task.Run(() => SaveLocal(item));
                        return Active();
                    }
                }
            }
            catch (Exception ex)
            {
                EnvironmentProvider.Debug("Battle invite error: {0}", ex.ToString());
            }

            return null;
        }

        public bool SaveLocal(BattleModel model)
        {
            try
            {
                // A null or zero Id means a new row: it is stamped with the current user and
                // added. For example Id 0 is added, while Id 5 is updated with its UserId left as
                // it was.
                if (!model.Id.HasValue || model.Id == 0)
                {
                    model.UserId = EnvironmentProvider.UserId;
                    _connection.Add(model);
                    return true;
                }
                else
                    _connection.Update(model);
                return true;
            }
            catch { }

            // False only when the provider throws.
            return false;
        }

        public async Task<bool> SaveRemoteAsync(BattleModel model)
        {
            try
            {
                var requester = new Requester();
                // Each BattleModel property becomes a name/value query parameter, with values
                // formatted in nl-NL culture.
                var inspector = new Inspector(model, typeof(BattleModel), new CultureInfo("nl-NL"));
                foreach (var property in inspector.GetProperties())
                    requester.AddQs(property.Name, inspector.GetValue(property));

                var url = string.Format("{0}?{1}", Urls.Urls.UpdateBattle(), AuthQuerystring);
                var result = await requester.PostResultAsync(url, requester.QueryString);

                if (!string.IsNullOrEmpty(result))
                {
                    var val = 0;
                    // The reply must parse as an integer above zero. For example "42" sets
                    // RemoteId to 42 and updates the local row, while "0" or non-numeric text
                    // returns false and changes nothing.
                    if (int.TryParse(result, out val))
                    {
                        if (val > 0)
                        {
                            model.RemoteId = val;
                            _connection.Update(model);
                            return true;
                        }
                    }
                }
            }
            catch { }

            return false;
        }
    }
}
