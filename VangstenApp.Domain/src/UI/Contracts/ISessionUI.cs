/*
 * Session screen contract that is also the session viewmodel, with views for a new and a current
 * session.
 */
using VangstenApp.Domain.Data.Contracts;

namespace VangstenApp.Domain.UI.Contracts
{
    public interface ISessionUI : IBaseUI, ISessionViewmodel
    {
        void ShowNewSession();
        void ShowCurrentSession();
    }
}
