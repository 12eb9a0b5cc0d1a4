/*
 * Main screen contract that adds refreshes of catches and scopes and a request to share a local
 * image.
 */
using Global.UI.Contracts;

namespace VangstenApp.Domain.UI.Contracts
{
    public interface IMainUI : IBaseUI, IMainStatusUpdater
    {
        void RefreshMyCatches();
        void RequestImageShare(string localImagePath);
        void RefreshScopes();
    }
}
