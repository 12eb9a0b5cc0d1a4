/*
 * Queues app events as rows in a local database file (logevents.db) and later sends them all to
 * the log-event API in one XML POST. AddEvent writes one LogEventModel per call, stamped with the
 * time, user, platform and the stored "riid" user value. ProcessToRemoteAsync reads every stored
 * row, serializes the list, posts it with the auth query string, and deletes the sent rows only
 * when the server answers "OK". Both methods open their own provider through Provider() and
 * swallow every exception, so a failed write or send leaves the queue as it was.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Serialization;
using Global.Data;
using Global.Data.Contracts;
using VangstenApp.Domain.Api;
using VangstenApp.Domain.Contracts;
using VangstenApp.Domain.Data.Models;
using VangstenApp.Domain.Urls;

namespace VangstenApp.Domain.Managers
{
    /// <summary>
    /// keeps the app's events locally and sends them to the api later.
    /// the log manager should be as self contained as possible: it never throws.
    /// </summary>
    public class LogManager : ApiBase
    {
        /// <summary>
        /// The member name, through type.ToString(), is the text stored and sent as EventType, so
        /// renaming a member changes what the server receives.
        /// </summary>
        public enum EventType
        {
            AppStart,
            ActionSearch,
            ActionBattleInvite,
            ActionBattleCancel,
            ActionBattleAccept,
            ActionBuddySave,
            ActionProfileSave,
            ActionCatchSave,
            BrowseOffline,
            BrowseOnline,
            UnknownErrorInLoginScreen,
            GpsPreferencesEnabled,
            GpsPreferencesDisabled,
            PushPreferencesEnabled,
            PushPreferencesDisabled,
            MaterialTechnique,
            MaterialMethod,
            MaterialWatertype,
            MaterialBaitcolour,
            Login,
            Signup,
            Logoff,
            EditProfile,
            Supporter,
            Messages,
            NewMessage,
            ShowMessage,
            CatchNew,
            CatchEdit,
            Session,
            BattleNew,
            Battle,
            Battles,
            Buddies,
            NotificationsList,
            News,
            Notification,
            CatchDetails,
            Profile,
            Buddy,
            UpdateScreen,
            Url,
            External
        }

        private readonly ISqlWrapperProvider _wrapper;

        public LogManager(ISqlWrapperProvider wrapper, IVangstenAppEnvironmentProvider environment)
            : base(environment)
        {
            _wrapper = wrapper;
        }

        /// <summary>
        /// Builds a new provider over logevents.db on each call; both callers dispose it with
        /// using, so every call gets and releases its own provider.
        /// </summary>
        private IDataProvider<LogEventModel> Provider()
        {
            return new DataProvider<LogEventModel>(_wrapper.GetWrapper(EnvironmentProvider, "logevents.db"));
        }

        public void AddEvent(EventType type, object info = null)
        {
            try
            {
                using (var provider = Provider())
                {
                    // ExtraInfo is null when no info is given, RIID defaults to "" when no value
                    // is stored, and new rows always get Active = 1.
                    provider.Add(new LogEventModel
                    {
                        Date = EnvironmentProvider.Now,
                        RIID = EnvironmentProvider.GetUserValueString("riid", ""),
                        EventType = type.ToString(),
                        ExtraInfo = info?.ToString(),
                        Platform = EnvironmentProvider.AppPlatform,
                        UserId = EnvironmentProvider.UserId,
                        Active = 1
                    });
                }
            }
            catch
            {
            }
        }

        public async Task ProcessToRemoteAsync()
        {
            try
            {
                using (var provider = Provider())
                {
                    // ToList takes a snapshot, so only the rows read here are sent and later
                    // deleted; events added meanwhile wait for the next call. An empty queue
                    // returns before any request is made.
                    var events = provider.GetAll().ToList();
                    if (!events.Any()) return;

                    byte[] body;
                    using (var stream = new MemoryStream())
                    {
                        new XmlSerializer(typeof(List<LogEventModel>)).Serialize(stream, events);
                        body = stream.ToArray();
                    }

                    // Any answer other than exactly "OK" keeps every row, so the whole batch is
                    // posted again on the next call.
                    var result = await new Requester(EnvironmentProvider).PostResultAsync(string.Format("{0}?{1}", Urls.Urls.LogEvent(), AuthQuerystring), body);
                    if (result == "OK")
                    {
                        foreach (var item in events)
                        {
                            // Rows are deleted one at a time; if one delete throws, the catch ends
                            // the loop and the rows not yet deleted stay queued.
                            provider.Delete(item);
                        }
                    }
                }
            }
            catch
            {
            }
        }
    }
}
