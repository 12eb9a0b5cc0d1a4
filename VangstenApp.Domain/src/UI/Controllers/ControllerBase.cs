/*
 * Shared base for the screen controllers. It holds the SQL and environment providers, the base UI
 * used for toasts, and VerifyError, the message of the last failed check. The verify helpers
 * return false on invalid input, show the message as a toast unless told not to, and store it in
 * VerifyError. Log writes one event through a new LogManager on each call.
 */
using Global.Data.Contracts;
using VangstenApp.Domain.Contracts;
using VangstenApp.Domain.Data.Models;
using VangstenApp.Domain.Managers;
using VangstenApp.Domain.UI.Contracts;
using System;

namespace VangstenApp.Domain.UI.Controllers
{
    public class ControllerBase: IDisposable
    {
        protected IBaseUI _baseInterface;
        protected IVangstenAppEnvironmentProvider _environment;
        protected ISqlWrapperProvider _sqlProvider;
        /// <summary>
        /// This is only set by failing checks that carry a message and is never cleared here;
        /// CatchController clears it itself on success.
        /// </summary>
        protected string VerifyError;
        /// <summary>
        /// The method is virtual so derived controllers can add their own cleanup.
        /// </summary>
        public virtual void Dispose()
        {
            //uiinterface beheer je zelf
            _environment = null;
            _sqlProvider = null;
        }
        public ControllerBase(ISqlWrapperProvider sqlWrapper, IVangstenAppEnvironmentProvider environment, IBaseUI uiInterface)
        {
            _sqlProvider = sqlWrapper;
            _environment = environment;
            _baseInterface = uiInterface;
        }

        protected bool VerifyString(string verify, string errormsg = null, bool hideMsg= false)
        {
            // Any value containing "...", such as a placeholder prompt ending in "...", counts as
            // empty.
            if (string.IsNullOrEmpty(verify) || verify.Contains("..."))
            {
                // Without a message, nothing is shown or recorded, which lets callers test a value
                // silently.
                if (!string.IsNullOrEmpty(errormsg))
                {
                    if(!hideMsg)_baseInterface.ShowToastDialog(errormsg);
                    VerifyError = errormsg;
                }
                return false;
            }
            return true;
        }

        protected bool VerifyDate(System.DateTime? verify, string errormsg = null, bool hideMsg = false)
        {
            if (!verify.HasValue)
            {
                if (!string.IsNullOrEmpty(errormsg))
                {
                    if (!hideMsg) _baseInterface.ShowToastDialog(errormsg);
                    VerifyError = errormsg;
                }
                return false;
            }
            return true;
        }

        protected bool VerifyInt(int verify, string errormsg)
        {
            // Zero counts as missing. Unlike the other helpers, the toast here cannot be
            // suppressed.
            if (verify == 0)
            {
                _baseInterface.ShowToastDialog(errormsg);
                VerifyError = errormsg;
                return false;
            }
            return true;
        }

        protected void Log(LogManager.EventType type, object info = null)
        {
            var logger = new LogManager(_sqlProvider, _environment);
            logger.AddEvent(type, info);
        }
    }
}
