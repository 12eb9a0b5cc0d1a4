/*
 * Exposes one fixed key string as a static read-only property.
 */
namespace VangstenApp.Domain
{
    public static class Constants
    {
        public static string InsightsKey
        {
            get
            {
                return "YOUR_INSIGHTS_KEY";
            }
        }
    }
}
