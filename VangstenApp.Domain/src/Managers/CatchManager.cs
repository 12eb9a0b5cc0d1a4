/*
 * Manages the current user's fishing catches. It stores them in a local "mycatches.db" data
 * provider, validates and copies view models, and sends catches to the server. A catch is first
 * saved locally with SaveLocal, and new local records also register their bait through
 * BaitManager. SaveRemoteAsync then posts the catch and writes the returned server id and status
 * "online" back onto the local row. Rows marked "update" are returned by ForRemoteUpdate for later
 * syncing. GetSpecRec uploads an image and deserializes the server's JSON result.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;
using Global.Data;
using Global.Data.Contracts;
using Global.Mapper;
using Newtonsoft.Json;
using VangstenApp.Domain.Api;
using VangstenApp.Domain.Contracts;
using VangstenApp.Domain.Data.Contracts;
using VangstenApp.Domain.Data.Models;
using VangstenApp.Domain.Urls;

namespace VangstenApp.Domain.Managers
{
    public class CatchManager : ApiBase
    {
        /// <summary>
        /// Local store for catch rows; every query below filters it by EnvironmentProvider.UserId,
        /// so one database can hold catches of several users.
        /// </summary>
        private readonly IDataProvider<CatchModel> _provider;
        /// <summary>
        /// Kept so that a BaitManager can be built on the same wrapper provider when a new catch is
        /// added.
        /// </summary>
        private readonly ISqlWrapperProvider _sqlWrapper;

        public CatchManager(ISqlWrapperProvider wrapper, IVangstenAppEnvironmentProvider environment)
            : base(environment, wrapper)
        {
            _provider = new DataProvider<CatchModel>(wrapper.GetWrapper(environment, "mycatches.db"));
            _sqlWrapper = wrapper;
        }

        public override void Dispose()
        {
            // The base is disposed before the local provider is released.
            base.Dispose();
            _provider.Dispose();
        }

        public CatchModel LastCatch()
        {
            try
            {
                // The start time is taken from EnvironmentProvider so the elapsed time of the
                // query can be written to the debug log.
                DateTime now = EnvironmentProvider.Now;

                // The newest catch is the one with the highest local Id, not the latest Date.
                CatchModel res = _provider.GetAll().Where(q => q.UserId == EnvironmentProvider.UserId)
                    .OrderByDescending(q => q.Id).FirstOrDefault();

                double elapsedMs = EnvironmentProvider.Now.Subtract(now).TotalMilliseconds;
                EnvironmentProvider.Debug("CatchManager LastCatch time: {0} ms", elapsedMs);

                return res;
            }
            catch
            {
            }
            // Any exception in the query is swallowed, and callers then receive null just as when
            // the user has no catches.
            return null;
        }

        public CatchModel WithRemoteId(int id)
        {
            try
            {
                // Returns null when no local catch carries this server id, and also when the
                // lookup throws.
                return _provider.SingleOrDefault(q => q.UserId == EnvironmentProvider.UserId && q.RemoteId == id);
            }
            catch
            {
            }
            return null;
        }

        public List<CatchModel> ForRemoteUpdate()
        {
            try
            {
                // Status "update" is set by SaveLocal(resetStatus: true), so this list is the set
                // of edited catches still waiting to be sent.
                return _provider.GetAll().Where(q => q.UserId == EnvironmentProvider.UserId
                && q.Status == "update").ToList();
            }
            catch
            {
            }
            return Enumerable.Empty<CatchModel>().ToList();
        }

        public void CopyCatchModel(ICatchViewmodel source, ICatchViewmodel target, bool resetNewProperties)
        {
            // Every ICatchViewmodel property is copied from source to target, using the current
            // culture for any conversions.
            var queryMapper = new AutoMapper(target, new ObjectPropertyProvider(source, typeof(ICatchViewmodel), null), CultureInfo.CurrentCulture);
            queryMapper.CopyProperties(true);

            // When resetting, the target keeps values that are not cleared below, such as Fish and
            // WaterType, so a new catch can be started from an earlier one. Identity, date,
            // measurements, weather, picture and location are reset, with Count and Type both set
            // to 1.
            if (resetNewProperties)
            {
                target.Id = null;
                target.RemoteId = 0;
                target.Date = EnvironmentProvider.Now;
                target.Comments = "";
                target.Length = 0;
                target.LengthClass = "";
                target.WaterDepth = 0;
                target.CatchDepth = 0;
                target.Count = 1;
                target.Weight = "";
                target.BaitColour = "";
                target.BaitLength = 0;
                target.Method = "";
                target.Technique = "";
                target.Temperature = "";
                target.Pressure = "";
                target.WindDirection = "";
                target.WindForce = "";
                target.WithBuddy = "";
                target.Type = 1;
                target.LatLong = null;
                target.PictureIsPrivate = false;
                target.Picture = null;
            }
        }

        public string Verify(ICatchViewmodel model)
        {
            // The checks run in order and the first failure wins. For example, a model with a fish
            // but Length 0 and an empty Weight gets the length-or-weight message, even when Count
            // is also 0.
            if (EmptyOrDefault(model.Fish))
            {
                return "Selecteer een vissoort";
            }
            else if (model.Length == 0 && EmptyOrDefault(model.Weight))
            {
                return "Vul de lengte of het gewicht in";
            }
            else if (model.Count == 0)
            {
                return "Vul een aantal in";
            }
            else if (EmptyOrDefault(model.WaterType))
            {
                return "Selecteer een watertype";
            }
            // The literal "OK" is the success value that callers compare against.
            return "OK";
        }

        private bool EmptyOrDefault(string text)
        {
            // Text containing "..." counts as not filled in, the same as null or empty.
            return string.IsNullOrEmpty(text) || text.Contains("...");
        }

        public CatchModel SaveLocal(ICatchViewmodel viewModel, bool resetStatus = false)
        {
            try
            {
                // An existing Id loads the stored row so that the copied properties overwrite it;
                // without an Id a fresh model is created.
                CatchModel catchModel = viewModel.Id != null ? _provider.SingleOrDefault(q => q.Id == viewModel.Id) : new CatchModel();
                var queryMapper = new AutoMapper(catchModel, new ObjectPropertyProvider(viewModel, typeof(ICatchViewmodel), null), CultureInfo.CurrentCulture);
                queryMapper.CopyProperties(true);

                if (resetStatus)
                {
                    catchModel.Status = "update";
                }

                // The test runs after the copy, so a view model with Id null or 0 ends up as an
                // insert stamped with the current user.
                if (catchModel.Id == null || catchModel.Id == 0)
                {
                    catchModel.UserId = EnvironmentProvider.UserId;
                    _provider.Add(catchModel);

                    // Add bait to catch bait for sync later
                    AddMyBaitFromNewCatch(catchModel);
                }
                else
                {
                    // Updates keep the stored UserId, and no bait is added again.
                    _provider.Update(catchModel);
                }
                return catchModel;
            }
            catch
            {
            }
            // Any failure while loading, mapping or writing returns null instead of a model.
            return null;
        }

        private void AddMyBaitFromNewCatch(CatchModel model)
        {
            var mgr = new BaitManager(_sqlWrapper, EnvironmentProvider);
            mgr.AddMyBaitFromCatch(model);
        }

        /// <summary>
        /// Saves a new catch online. Updates the remoteId of the local copy and returns the new remoteId. 
        /// </summary>
        public async Task<int> SaveRemoteAsync(ICatchViewmodel model)
        {
            try
            {
                // Stays 0 unless the server replies with a positive integer, so 0 means the upload
                // failed.
                int remoteId = 0;
                var requester = new Requester();

                // Auto add parameters
                var inspector = new Inspector(model, typeof(ICatchViewmodel), new CultureInfo("nl-NL"));
                foreach (PropertyInfo item in inspector.GetProperties())
                {
                    // Each ICatchViewmodel property is sent as a named parameter, with values
                    // formatted in the nl-NL culture (for example a comma as the decimal
                    // separator).
                    requester.AddQs(item.Name, inspector.GetValue(item));
                }

                string url = string.Format("{0}?{1}", Urls.Urls.UpdateCatch(), AuthQuerystring);
                // The response body is expected to be the new server record id as plain text.
                string recordId = await requester.PostResultAsync(url, requester.QueryString);

                // Update Remote Id
                if (!string.IsNullOrEmpty(recordId) && int.TryParse(recordId, out remoteId) && remoteId > 0)
                {
                    // The local row is looked up by the view model's local Id. If it is gone, the
                    // remote id is still returned but nothing is stored.
                    var targetModel = _provider.Find(q => q.Id == model.Id).FirstOrDefault();
                    if (targetModel != null)
                    {
                        targetModel.RemoteId = remoteId;
                        targetModel.Status = "online";
                        _provider.Update(targetModel);
                    }
                }
                return remoteId;
            }
            catch
            {
            }
            return 0;
        }

        #region Spec ReC


        public async Task<SpecRecResult> GetSpecRec(Stream imageStrm)
        {
            try
            {
                // Rewinding ensures the whole image is sent even if the stream was already read.
                imageStrm.Position = 0;

                // Disposing the BinaryReader also closes the caller's stream.
                using (BinaryReader br = new BinaryReader(imageStrm))
                {
                    // A three-minute timeout allows for slow image recognition on the server.
                    using var httpClient = new HttpClient { Timeout = new TimeSpan(0, 3, 0), };
                    using HttpResponseMessage hrm = await httpClient.PostAsync(Urls.Urls.SpecRec() + "?" + AuthQuerystring, new ByteArrayContent(br.ReadBytes((int)imageStrm.Length)));

                    string json = await hrm.Content.ReadAsStringAsync();
                    if (hrm.IsSuccessStatusCode && !string.IsNullOrWhiteSpace(json))
                    {
                        // Only a successful status with a non-blank body is deserialized. Other
                        // replies and any exception give null.
                        return JsonConvert.DeserializeObject<SpecRecResult>(json);
                    }
                }
            }
            catch (Exception)
            {
            }
            return null;
        }

        #endregion


    }
}
