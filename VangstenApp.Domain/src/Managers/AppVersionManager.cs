using System;
using System.Linq;
using Global.Data.Contracts;
using VangstenApp.Domain.Contracts;

namespace VangstenApp.Domain.Managers
{
    public static class AppVersionManager
    {
        /// <summary>
        /// once per app version: the local tables are reshaped to the models of this version.
        /// </summary>
        public static void DoVersionUpdates(IVangstenAppEnvironmentProvider environment, ISqlWrapperProvider wrapper)
        {
            try
            {
                var version = environment.GetGlobalValueString("versionnumber", "");
                if (environment.GetUserValueString("appversion", "") == version) return;

                // Only the digits form the version, e.g. "2.1.3" gives 213. The "0" prefix turns a
                // version without digits into 0. Any failure skips saving appversion, so the
                // reshape is retried next time.
                new SyncManager(wrapper, environment).ReshapeAllLists(int.Parse("0" + new string(version.Where(char.IsDigit).ToArray())), false);
                environment.SaveUserValueString("appversion", version);
            }
            catch { }
        }
    }
}
