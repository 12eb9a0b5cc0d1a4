/*
 * Fetches weather for a date and location from a weather URL and maps the root element of the XML
 * reply onto a WeatherModel, using nl-NL culture for values. It returns null when the reply is
 * empty or is not valid XML. Exceptions from the request are not caught and reach the caller.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;
using Global.Data.Xml;
using Global.Mapper;
using VangstenApp.Domain.Api;
using VangstenApp.Domain.Contracts;
using VangstenApp.Domain.Data.Models;
using VangstenApp.Domain.Urls;

namespace VangstenApp.Domain.Managers
{
    public class WeatherManager : ApiBase
    {
        public WeatherManager(IVangstenAppEnvironmentProvider environment)
            : base(environment, null)
        {

        }

        public async Task<WeatherModel> GetWeatherAsync(DateTime date, string latlong)
        {
            Requester requester = new Requester(EnvironmentProvider);
            string url = Urls.Urls.WeatherUrl(date, latlong);
            // The request waits at most 15 seconds.
            string result = await requester.GetResultAsync(url, 15000);
            if (!string.IsNullOrEmpty(result))
            {
                var parser = new XmlParser(result);
                if (parser.ValidXml)
                {
                    var weather = new WeatherModel();

                    // Root elements or attributes are matched to WeatherModel properties, and the
                    // parsed values are copied over.
                    var queryMapper = new AutoMapper(weather, new XmlPropertyProvider(parser.Root(), typeof(WeatherModel), null), new CultureInfo("nl-NL"));
                    queryMapper.CopyProperties(true);

                    return weather;
                }
            }
            return null;
        }


    }


}
