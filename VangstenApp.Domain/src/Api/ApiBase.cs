/*
 * Base for API endpoint classes. It holds the environment provider that supplies the token and
 * user key for AuthQuerystring, plus an optional SQL wrapper used only for logging. Dispose clears
 * the provider, so AuthQuerystring throws after it.
 */
using System;
using Global.Data.Contracts;
using VangstenApp.Domain.Contracts;
using VangstenApp.Domain.Managers;

namespace VangstenApp.Domain.Api
{
    /// <summary>
    /// base class for Api endpoints requests.
    /// </summary>
    public class ApiBase : IDisposable
    {
        public IVangstenAppEnvironmentProvider EnvironmentProvider;
        private ISqlWrapperProvider _wrapper;
        public virtual void Dispose()
        {
            EnvironmentProvider = null;
        }

        public ApiBase(IVangstenAppEnvironmentProvider environment, ISqlWrapperProvider wrapper = null) 
        {
            EnvironmentProvider = environment;
            _wrapper = wrapper;
        }

        public string AuthQuerystring
        {
            get { return string.Format("token={0}&key={1}", EnvironmentProvider.AppToken, EnvironmentProvider.UserKey); }
        }
        
        /// <summary>
        /// Logging is skipped silently when no wrapper was passed; otherwise a new LogManager is
        /// built for each call.
        /// </summary>
        protected void Log(LogManager.EventType type, object info=null)
        {
            if (_wrapper == null) return;
            var lm = new LogManager(_wrapper, EnvironmentProvider);
            lm.AddEvent(type, info);
        }
    }
}
