/*
 * Write-only offline, session and battle flags added to a text label updater.
 */
using Global.UI.Contracts;

namespace VangstenApp.Domain.UI.Contracts
{
    public interface IMainStatusUpdater : ITextLabelUpdater
    {
        bool IsOffline { set; }
        bool ActiveSession { set; }
        bool ActiveBattle { set; }
    }
}
