/*
 * Plain data holder for a weather reading: four strings and two ints, with no logic.
 */
namespace VangstenApp.Domain.Data.Models
{
    public class WeatherModel
    {
        public string StationNaam { get; set; }
        public string Windrichting { get; set; }
        public string Windkracht { get; set; }
        public int Temperatuur { get; set; }
        public int Luchtdruk { get; set; }
        public string Bewolking { get; set; }
    }
}
