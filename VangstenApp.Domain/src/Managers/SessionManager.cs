/*
 * Stores the user's fishing sessions in a local "mysessions.db" store and finds the session that
 * applies right now. Current and CurrentActive first narrow the stored rows in the query, then
 * load them and apply each session's InCurrentTimeframe test with the current hour and minute in
 * memory. Both keep the newest match by Id. SaveLocal inserts or updates a row. SaveRemoteAsync
 * posts a session to the server and, on a positive reply, stores the server id and an optional
 * status on the local row.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Global.Data;
using Global.Data.Contracts;
using Global.Mapper;
using VangstenApp.Domain.Api;
using VangstenApp.Domain.Contracts;
using VangstenApp.Domain.Data.Models;
using VangstenApp.Domain.Urls;

namespace VangstenApp.Domain.Managers
{
    public class SessionManager : ApiBase
    {
        private readonly IDataProvider<SessionModel> _connection;

        public SessionManager(ISqlWrapperProvider wrapper, IVangstenAppEnvironmentProvider environment)
            : base(environment, wrapper)
        {
            _connection = new DataProvider<SessionModel>(wrapper.GetWrapper(environment, "mysessions.db"));
        }

        public SessionModel Current()
        {
            try
            {
                int myUserId = EnvironmentProvider.UserId;
                var today = EnvironmentProvider.Now.Date;
                // The time of day is truncated to hours and minutes; at 14:37:52 it becomes 14:37.
                TimeSpan thisTime = TimeSpan.Parse(EnvironmentProvider.Now.ToString("HH:mm"));

                // A session qualifies when it ends today or later, or starts today, and is not
                // "stopped". ToList loads these rows before the InCurrentTimeframe filter runs in
                // memory.
                return _connection.Find(q => q.UserId == myUserId && ((q.DateEnd != null && q.DateEnd.Value >= today) || q.Date == today)
                && q.Status != "stopped")
                    .ToList().Where(q => q.InCurrentTimeframe(thisTime))
                    .OrderByDescending(q => q.Id).FirstOrDefault();
            }
            catch
            {
            }
            return null;
        }

        public SessionModel CurrentActive()
        {
            try
            {
                int myUserId = EnvironmentProvider.UserId;
                var today = EnvironmentProvider.Now.Date;
                // Only sessions whose status is "start" or "active" count here, which is narrower
                // than Current's "anything but stopped".
                string[] statuses = new string[] { "start", "active" };
                TimeSpan thisTime = TimeSpan.Parse(EnvironmentProvider.Now.ToString("HH:mm"));

                return _connection.Find(q => q.UserId == myUserId
                    && ((q.DateEnd != null && q.DateEnd.Value >= today) || q.Date == today)
                    && statuses.Contains(q.Status))
                    .ToList().Where(q => q.InCurrentTimeframe(thisTime))
                    .OrderByDescending(q => q.Id).FirstOrDefault();
            }
            catch
            {
            }
            return null;
        }
        public SessionModel Last()
        {
            try
            {
                int myUserId = EnvironmentProvider.UserId;

                // Returns the newest session by Id, whatever its date or status.
                return _connection.Find(q => q.UserId == myUserId)
                    .OrderByDescending(q => q.Id).FirstOrDefault();
            }
            catch
            {
            }
            return null;
        }

        public bool SaveLocal(SessionModel model)
        {
            try
            {
                // Id null or 0 means the session was never stored, so it is inserted; otherwise
                // the existing row is updated.
                if (model.Id == null || model.Id == 0)
                {
                    _connection.Add(model);
                }
                else
                {
                    _connection.Update(model);
                }
                // True means the local write did not throw; false covers any exception.
                return true;
            }
            catch
            {
            }
            return false;
        }
        public async Task<bool> SaveRemoteAsync(SessionModel model, string overrideStatus = null)
        {
            try
            {
                var requester = new Requester();

                // Auto add parameters
                var inspector = new Inspector(model, typeof(SessionModel), new CultureInfo("nl-NL"));
                foreach (PropertyInfo item in inspector.GetProperties())
                {
                    // Every SessionModel property is sent as a named parameter, formatted in the
                    // nl-NL culture.
                    requester.AddQs(item.Name, inspector.GetValue(item));
                }

                string url = string.Format("{0}?{1}", Urls.Urls.UpdateSession(), AuthQuerystring);
                string recordId = await requester.PostResultAsync(url, requester.QueryString);

                // Update Remote Id
                int newRemoteId = 0;
                // The response body must be a positive integer to count as a new server id.
                if (!string.IsNullOrEmpty(recordId) && int.TryParse(recordId, out newRemoteId) && newRemoteId > 0)
                {
                    var targetModel = _connection.Find(q => q.Id == model.Id).FirstOrDefault();
                    if (targetModel != null)
                    {
                        targetModel.RemoteId = newRemoteId;
                        // The status is replaced only when overrideStatus is given; otherwise the
                        // stored status is kept.
                        if(!string.IsNullOrEmpty(overrideStatus))
                        {
                            targetModel.Status = overrideStatus;
                        }
                        _connection.Update(targetModel);
                        // True is returned only when the server gave an id and the local row was
                        // found and updated.
                        return true;
                    }
                }
            }
            catch
            {
            }
            return false;
        }
    }
}
