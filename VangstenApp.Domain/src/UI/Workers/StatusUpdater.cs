/*
 * Refreshes the main screen's status flags on a thread-pool task. It always sets offline state. It
 * sets whether a session and a battle are active only when the profile is logged on, and clears
 * both otherwise.
 */
using System.Threading.Tasks;
using VangstenApp.Domain.Contracts;
using VangstenApp.Domain.Managers;
using VangstenApp.Domain.UI.Contracts;
using Global.Data.Contracts;


namespace VangstenApp.Domain.UI.Workers
{
    public class StatusUpdater
    {
        private readonly IMainStatusUpdater _updater;

        private readonly IVangstenAppEnvironmentProvider _environment;

        private readonly ISqlWrapperProvider _sqlWrapperProvider;

        public StatusUpdater(IVangstenAppEnvironmentProvider environment, ISqlWrapperProvider sql, IMainStatusUpdater updater)
        {
            _environment = environment;
            _sqlWrapperProvider = sql;
            _updater = updater;
        }

        /// <summary>
        /// Returns at once without awaiting the task. The callback runs on the background task
        /// after all flags are set, not on the caller's thread. An exception inside the task does
        /// not reach the caller and skips the callback.
        /// </summary>
        public void DoWork(System.Action callback=null)
        {
            Task.Run(() =>
                {


                   var account= new ProfileManager(_environment);


                    _updater.IsOffline = _environment.IsOffline;

                    if (account.IsLoggedOn)
                    {
                        SessionManager mngr = new SessionManager(_sqlWrapperProvider, _environment);
                        _updater.ActiveSession = (mngr.CurrentActive() != null);

                        BattleManager mngr2 = new BattleManager(_sqlWrapperProvider, _environment);

                        _updater.ActiveBattle = (mngr2.Active() != null);
                    }
                    else
                    {
                        _updater.ActiveSession = false;
                        _updater.ActiveBattle = false;
                    }


                    if (callback != null) callback();

                });


        }
    }
}
