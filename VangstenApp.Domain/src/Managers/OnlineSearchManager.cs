/*
 * Runs a text search against a remote URL and maps the XML reply into a list of OnlineSearchResult
 * items, using nl-NL culture for values. Each search is first logged through a new LogManager,
 * tagged with the type given to the constructor.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using Global.Data.Contracts;
using Global.Data.Xml;
using VangstenApp.Domain.Contracts;
using VangstenApp.Domain.Data.Models;
using VangstenApp.Domain.Urls;

namespace VangstenApp.Domain.Managers
{
    public class OnlineSearchManager
    {
        private readonly Requester _requester;
        private readonly ISqlWrapperProvider _provider;
        private readonly IVangstenAppEnvironmentProvider _environment;
        /// <summary>
        /// Prefix used in the logged search event, for example "fish-pike" for type "fish" and
        /// search "pike".
        /// </summary>
        private string _type;

        public OnlineSearchManager(string type, ISqlWrapperProvider provider, IVangstenAppEnvironmentProvider environment)
        {
            _type = type;
            _requester = new Requester();
            _provider = provider;
            _environment = environment;
        }


        public async Task<List<OnlineSearchResult>> SearchAsync(string search, string url, int timeoutMs)
        {
            Log(LogManager.EventType.ActionSearch, string.Format("{0}-{1}", this._type, search));
            // The caller supplies both the full URL and the timeout in milliseconds. No exceptions
            // are caught here.
            string result = await _requester.GetResultAsync(url, timeoutMs);
            var mapper = new XmlMapper<OnlineSearchResult>(result, new CultureInfo("nl-NL"));
            return mapper.GetList();
        }

        private void Log(LogManager.EventType type, object info = null)
        {
            var mgr = new LogManager(_provider, _environment);
            mgr.AddEvent(type, info);
        }

    }
}
