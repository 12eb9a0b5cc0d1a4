/*
 * Runs the multi-step catch form. It syncs the local lists when needed, fills the form for a new
 * catch from the last catch or for an existing catch from the record with its remote id, and moves
 * through steps 1–3 with per-step validation before saving through CatchManager. A catch counts as
 * new when RemoteId is 0. Picture slots live in one PicturesModel shared by the picture members: a
 * numeric value is an uploaded picture, "delete" marks one for removal, and any other nonempty
 * value is a picture not yet uploaded. Weather lookup, copying from the last catch and species
 * recognition fill the optional fields.
 */
using Global.Data.Contracts;
using VangstenApp.Domain.Contracts;
using VangstenApp.Domain.Data.Models;
using VangstenApp.Domain.Managers;
using VangstenApp.Domain.UI.Contracts;
using System.Threading.Tasks;
using VangstenApp.Domain.Urls;
using System.IO;
using System.Collections.Generic;
using System;
using Global.Contracts;
using VangstenApp.Domain.UI.Models;

namespace VangstenApp.Domain.UI.Controllers
{
	public class CatchController: ControllerBase
    {
        private readonly CatchManager _manager;
        private readonly ICatchUI _interface;

        /// <summary>
        /// This is set in UpdateAndBind, so updateDatabase must only run after UpdateAndBind has
        /// started.
        /// </summary>
        private SyncManager _syncManager;
        private readonly PicturesModel _picturesModel;

        public CatchController(ICatchUI uiInterface, ISqlWrapperProvider sqlProvider, IVangstenAppEnvironmentProvider environment): base(sqlProvider, environment, uiInterface)
        {
            _interface = uiInterface;
            _manager = new CatchManager(sqlProvider, environment);
            _picturesModel = new PicturesModel();
        }

        public async Task UpdateAndBind()
        {        
            //pre update for schema updates
            _syncManager = new SyncManager(_sqlProvider, _environment);
            // This runs on every bind, before the NeverUpdated and ShouldUpdate checks read the
            // sync state.
            _syncManager.ReshapeAllLists(3, false);

            if (_syncManager.NeverUpdated)
            {
                // The first sync waits for the user to dismiss the message. UpdateAndBind does not
                // await the work started in this callback and returns as soon as the message is
                // shown.
                _interface.ShowOKMessage("Bijwerken", "Je database wordt nu bijgewerkt. De eerste keer duurt dit wat langer, afhankelijk van je toestel en verbinding.", async () =>
                {
                    await updateDatabase();
                    await SetViewmodelAsync();
                   
                });
            }
            else if (_syncManager.ShouldUpdate)
            {
                await updateDatabase();
                await SetViewmodelAsync();
            }
            else
            {
                await SetViewmodelAsync();
            }
        }

        private async Task updateDatabase(bool force = false)
        {
            _interface.Disable();
            _interface.ShowProgressDialog("Momentje...", "Database bijwerken...");
            //update
            await _syncManager.SyncAllLists(force, s => { _interface.ShowProgressDialog(s, s);  });
            _interface.Enable();
            _interface.HideProgressDialog();
        }

        private async Task SetViewmodelAsync()
        {
            //dan de laatste copy
            var model = NewCatch ? _manager.LastCatch() : _manager.WithRemoteId(_interface.RemoteId);
            // An existing catch that is missing locally triggers one forced sync and one retry. If
            // it is still missing, the form is shown without data.
            if (model == null && !NewCatch) //bij eigen vangst wel laden maar misschien niet in db vgl gekoppelde buddyvangst
            {
                await updateDatabase(true);
                model = _manager.WithRemoteId(_interface.RemoteId);
            }
            if (model != null)
            {
                _manager.CopyCatchModel(model, _interface, NewCatch);
                if (!NewCatch)
                {
                    await ShowPictureAsync();
                }
            }

            _interface.Ready();
            _environment.Debug("Catchcontroller: interface ready");
            // For a new catch with a connection, online mode and position use, the status waits
            // for a position, and GetWeatherAsync fills it later. For an existing catch with a
            // stored temperature "12", direction "ZW" and force "4", it shows "Weer: 12° ZW4".
            // Otherwise the status is left unchanged.
            if (NewCatch && _environment.IsConnected && !_environment.IsOffline && _environment.UsePosition)
                _interface.SetWeatherStatus("Weer: wacht op positie...");
            else if (!NewCatch && model != null && !string.IsNullOrEmpty(model.Temperature))
                _interface.SetWeatherStatus($"Weer: {model.Temperature}° {model.WindDirection}{model.WindForce}");
        }

        /// <summary>
        /// step is a delta added to the current step. From step 1, -1 gives 0 and closes the form.
        /// From step 3, +1 gives 4 and saves instead of moving. Moving back is never validated;
        /// moving forward validates only the step being left.
        /// </summary>
        public void Step(int step)
        {
            int curStep = _interface.Step +step;
            if (curStep == 0)
            {
                _interface.Finish();
                return;
            }
            if (curStep == 4)
            {
                Save();
                return;
            }
            if (curStep < _interface.Step || Verify(false, _interface.Step))
            {
                _interface.Step = curStep;
            }
        }

        public async Task GetWeatherAsync(string latlong)
        {
            _environment.Debug("Catchcontroller: getting weather ({0})", latlong);
            var weatherManager = new WeatherManager(_environment);

            // Because of ConfigureAwait(false), the interface setters below may run off the
            // caller's synchronization context.
            var weather = await weatherManager.GetWeatherAsync(_environment.Now, latlong).ConfigureAwait(false);

            if (weather != null)
            {
                _environment.Debug("Catchcontroller: weather found ({0})", weather.StationNaam);
                _interface.SetWeatherStatus($"{weather.Temperatuur}° (van station {weather.StationNaam})");
                _interface.Temperature = weather.Temperatuur.ToString();
                _interface.Pressure = weather.Luchtdruk.ToString();
                _interface.WindDirection = weather.Windrichting;
                _interface.WindForce = weather.Windkracht;
            }
            else
            {
                _interface.SetWeatherStatus("Weerdata niet gevonden...");
            }
        }

        public void SetLastPosition()
        {
            // If there is no previous catch, the position is left as it is.
            var lastCatch = _manager.LastCatch();
            if (lastCatch != null) _interface.LatLong = lastCatch.LatLong;
        }

        public void SetLastOptional()
        {
            var lastCatch = _manager.LastCatch();
            if (lastCatch != null)
            {
                _interface.BaitColour = lastCatch.BaitColour;
                _interface.BaitLength = lastCatch.BaitLength;
                _interface.Method = lastCatch.Method;
                _interface.Technique = lastCatch.Technique;
                _interface.WaterDepth = lastCatch.WaterDepth;
                _interface.CatchDepth = lastCatch.CatchDepth;
                _interface.Temperature = lastCatch.Temperature;
                _interface.Pressure = lastCatch.Pressure;
                _interface.WindDirection = lastCatch.WindDirection;
                _interface.WindForce = lastCatch.WindForce;
                _interface.SetWeatherStatus("Gekopieerd van laatste");
                _interface.WithBuddy = lastCatch.WithBuddy;
            }
            
        }

        /// <summary>
        /// Resets the same optional fields that SetLastOptional copies, using empty strings and
        /// zeros.
        /// </summary>
        public void ClearOptional()
        {
            _interface.BaitColour = "";
            _interface.BaitLength = 0;
            _interface.Method = "";
            _interface.Technique = "";
            _interface.WaterDepth = 0;
            _interface.CatchDepth = 0;
            _interface.Temperature = "";
            _interface.Pressure = "";
            _interface.WindDirection = "";
            _interface.WindForce = "";
            _interface.SetWeatherStatus("");
            _interface.WithBuddy = "";
        }

        /// <summary>
        /// Nothing happens unless the interface has a picture value. Slots are numbered from 1, and
        /// the counter rises for every slot so the URL index matches the slot position. A positive
        /// numeric value is fetched from the server as a stream with the size, timeout and method
        /// shown. Any other value, including empty and "delete", goes to ShowPictureFromUri.
        /// </summary>
        private async Task ShowPictureAsync()
        {
            if (string.IsNullOrEmpty(_interface.Picture)) return;

            int index = 1;
            foreach (var picture in _picturesModel.Pictures)
            {
                int id = 0;
                if (int.TryParse(picture.Value, out id) && id > 0)
                {
                    var requester = new Requester();
                    using (Stream strm = await requester.GetStreamResultAsync(Urls.Urls.PictureUrl(_interface.RemoteId, index, 300), 6000, "POST"))
                    {
                        if (strm != null) _interface.ShowPictureFromStream(strm, index);
                    }
                }
                else
                {
                    _interface.ShowPictureFromUri(picture.Value, index);
                }
                index++;
            }
        }

        /// <summary>
        /// specificStep 0 checks every step, and 1–3 checks just that step. Step 1 needs a fish, a
        /// size (nonzero length, a length class or a weight) and a bait. Step 2 needs a water type.
        /// Step 3 needs water depth at least equal to catch depth. The first failure returns false,
        /// and VerifyError is reset only on success.
        /// </summary>
        public bool Verify(bool hideFeedback=false, int specificStep = 0)
        {
            bool verify1 = specificStep == 0 || specificStep == 1;
            bool verify2 = specificStep == 0 || specificStep == 2;
            bool verify3 = specificStep == 0 || specificStep == 3;

            if (verify1 && !VerifyString(_interface.Fish, "Selecteer een vissoort", hideFeedback)) return false;

            // The length class is checked with a null message, so no toast or error is recorded
            // there and the combined length/weight message is used instead.
            if (verify1 && _interface.Length == 0 && !VerifyString(_interface.LengthClass, null, hideFeedback) && string.IsNullOrEmpty(_interface.Weight))
            {
                VerifyError = "Vul de lengte of het gewicht in";
                if(!hideFeedback) _interface.ShowToastDialog(VerifyError);
                return false;
            }
            if (verify1 && !VerifyString(_interface.BaitName, "Selecteer een aasstuk", hideFeedback)) return false;
            if (verify2 && !VerifyString(_interface.WaterType, "Selecteer een watertype", hideFeedback)) return false;
            if (verify3 && _interface.WaterDepth < _interface.CatchDepth)
            {
                if(!hideFeedback) _interface.ShowToastDialog("Waterdiepte kan niet dieper zijn dan vangstdiepte");
                return false;
            }
            VerifyError = "";
            return true;
        }

        public void Save()
        {
                try {
                    bool gevalideerd = Verify();
                    Log(LogManager.EventType.ActionCatchSave, VerifyError);

                    if (!gevalideerd)
                    {
                        return;
                    }

                    // A null result from SaveLocal, or any exception, falls through to the generic
                    // error toast below.
                    if (_manager.SaveLocal(_interface, true) != null)
                    {
                        _interface.Finish();
                        if (NewCatch && _picturesModel.HasValue(0))
                        {
                            // For a new catch, the first slot's value is offered for sharing after
                            // the form has finished.
                            MainUI.UI.RequestImageShare(_picturesModel.Pictures[0].Value);
                        }
                        return;
                    }
                }
                catch { }
                _interface.ShowToastDialog("Er ging iets mis bij het opslaan... controleer je invoer.");

        }

        public void DeletePicture(int index)
        {
            int id = 0;
            // index is 1-based. A numeric value (an uploaded picture) becomes "delete" so it can
            // be removed on the next save; any other value is cleared. For example, "42" becomes
            // "delete" and a non-numeric value becomes "".
            string value = _picturesModel.Pictures[index -1].Value;

            //local delete
            if (int.TryParse(value, out id))
            {
                //remote delete, interface pas toepassen bij next save
                value = "delete";
            }
            else
            {
                value = string.Empty;
            }
            _picturesModel.Pictures[index - 1].Value = value;
        }

        public void SetPictureValue(string value, int index)
        {
            _picturesModel.Pictures[index-1].Value = value;
        }

        /// <summary>
        /// Reads and writes the ';'-joined slot values. For example, slot values "42", "",
        /// "delete", "", "" give "42;;delete;;".
        /// </summary>
        public string PicturesValue
        {
            get
            {
                return _picturesModel.ToString();
            }
            set
            {
                _picturesModel.SetFromDatabaseString(value);
            }
        }

        /// <summary>
        /// True only when the interface picture is nonempty, not "delete" in any case, and not an
        /// integer, meaning a picture not yet uploaded.
        /// </summary>
        public bool LocalPictureSet => !string.IsNullOrEmpty(_interface.Picture) && _interface.Picture.ToLower() != "delete" && !int.TryParse(_interface.Picture, out int test);

        public async Task StartSpecRec(Stream imageStrm)
        {
            try
            {
                // A null result and an exception both end in the same error result with empty
                // species and score arrays.
                SpecRecResult result = await _manager.GetSpecRec(imageStrm);
                if (result != null)
                {
                    _interface.SetSpecRecResult(result.Status, result.Species, result.Scores);
                    return;
                }
            }
            catch
            {
            }
            _interface.SetSpecRecResult("Er ging iets mis bij het uitvoeren van de visherkenning.", new string[0], new string[0]);
        }

        public bool NewCatch => _interface.RemoteId == 0;

        //hulpjes
        public string[] LengthClasses()
        {
            var output = new List<string>();
            // i runs 0, 5, … 195, giving forty classes from "1-5 cm" to "196-200 cm".
            for (int i = 0; i <= 195; i+=5)
            {
                output.Add($"{i+1}-{i+5} cm");
            }
            return output.ToArray();
        }

        public string[] TypeNames()
        {
             return new string[] { "Vangst", "Aanbeet", "Volger", "Waarneming" };
        }

        public string[] WindForces()
        {
            return new string[] { "Windstil", "1", "2", "3", "4", "5", "6", "7", "8", "8+" };
        }

        public string[] WindDirections()
        {
            return new string[] { "N", "NO", "O", "ZO", "Z", "ZW", "W", "NW" };
        }


        /// <summary>
        /// Sets the slot count of every PicturesModel.
        /// </summary>
        public static int MaxNumberOfPictures => 5;
    }
}
