/*
 * Wraps an IVangstenAppEnvironmentProvider taken once in the constructor and kept in a read-only
 * field.
 */
using VangstenApp.Domain.Contracts;

namespace VangstenApp.Domain.Settings
{
    public class AppSettings
    {
        private readonly IVangstenAppEnvironmentProvider _environment;

        public AppSettings(IVangstenAppEnvironmentProvider environment)
        {
            _environment = environment;
        }
    }
}
