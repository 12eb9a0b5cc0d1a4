/*
 * Static lists shown to the user as Dutch text (fish species, battle types, date choices), plus
 * string constants for setting names.
 */
namespace VangstenApp.Domain.Settings
{
    public static class Global
    {
        /// <summary>
        /// SessionController.GetSpeciesValues returns this list as the species choices, in this
        /// order.
        /// </summary>
        public static readonly string[] Species = { "Snoek", "Baars", "Snoekbaars", "Karper", "Brasem", "Voorn", "Zeelt", "Forel" };

        public static readonly string[] BattleTypes = { "Grootste vis", "Zwaarste vis", "Meeste vissen" };

        // [0] now, [1] today, [2] yesterday, [3] the day before yesterday, the last one opens the date picker
        public static readonly string[] DateNames = { "Nu", "Vandaag", "Gisteren", "Eergisteren", "Kies een datum" };
    }

    public static class SettingNames
    {
        public const string AppsettingsSetLocation = "appsettings_setlocation";
        public const string AppsettingsPushEnabled = "appsettings_pushenabled";
        public const string AppsettingsActiveSession = "appsettings_activesession";
    }
}
