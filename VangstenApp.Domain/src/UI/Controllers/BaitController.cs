/*
 * Checks a new bait entered on the bait screen and, when no bait with the same name exists yet,
 * builds a bait string and hands it back to the screen to select. TryAddBait checks type and name
 * on the calling thread, then does the lookup and string building on a worker task while a
 * progress dialog is shown.
 */
using System;
using System.Linq;
using Global.Data.Contracts;
using VangstenApp.Domain.Contracts;
using VangstenApp.Domain.Data;
using VangstenApp.Domain.Managers;
using VangstenApp.Domain.UI.Contracts;
using System.Threading.Tasks;

namespace VangstenApp.Domain.UI.Controllers
{
    public class BaitController : IDisposable
    {
        private IBaitUI _interface;
        private BaitManager _manager;

        public void Dispose()
        {
            _interface = null;
            _manager = null;
        }

        public BaitController(IBaitUI interFace, ISqlWrapperProvider wrapper, IVangstenAppEnvironmentProvider provider)
        {
            _interface = interFace;
            _manager = new BaitManager(wrapper, provider);
        }

        public void TryAddBait()
        {
            string type = _interface.BaitType;
            string name = _interface.Name;
            string brand = _interface.Brand;

            // Type is checked before name, so an empty form only reports the missing type.
            if (string.IsNullOrEmpty(type))
            {
                _interface.ShowToastDialog("Selecteer het aastype.");
                return;
            }
            if (string.IsNullOrEmpty(name))
            {
                _interface.ShowToastDialog("Vul een naam in.");
                return;
            }
            // The work after validation runs on the thread pool, so the IBaitUI calls inside come
            // from a background thread.
            Task.Run(() => {
                try
                {
                    // The duplicate check ignores case and needs the whole name to match. Search
                    // results are filtered down to those names, so "Spinner" blocks "spinner" but
                    // not "Spinner 2".
                    _interface.ShowProgressDialog("", "Je aas wordt opgeslagen...");
                    //check if name no already in list
                    if (_manager.Search(name).Where(q => q.Name.ToLower() == name.ToLower()).Any())
                    {
                        _interface.ShowToastDialog($"De {name} staat al in de lijst met aassoorten.");
                    }
                    else
                    {
                        string category = _manager.GetCategoryFromType(type);

                        // The three middle arguments are passed empty. The string is built from
                        // name, brand, type and the category looked up for that type.
                        string baitstring = Helpers.GetBaitString(name, brand, string.Empty, string.Empty, string.Empty, type, category);
                        _interface.SelectBaitstring(baitstring);
                    }
                }
                catch { }
                // This is reached after either branch and after a swallowed exception, so the
                // progress dialog is closed in each case.
                _interface.HideProgressDialog();
            });
        }
    }
}
