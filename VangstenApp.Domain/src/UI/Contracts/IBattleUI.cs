/*
 * Battle screen contract. It holds the active battle and opponent, shows the new, invited,
 * canceled and score views, and sets the subtitle, status and score labels. It also exposes the
 * entered end time, species, type and description.
 */
using System;
using VangstenApp.Domain.Data.Models;

namespace VangstenApp.Domain.UI.Contracts
{
    public interface IBattleUI : IBaseUI
    {
        BattleModel ActiveBattle { get; set; }
        void ShowNewBattle();
        void ShowInvitedBattle(bool invitedByMe);
        void ShowCanceledBattle();
        void ShowBattleScores(BattleStatusModel status);
        void SetSubTitle(string text);
        void SetStatusLabel(string text);
        void SetScoreLabel(string text);
        string EndTime { get; }
        string Species { get; }
        string BattleType { get; }
        string OpponentName { get; set; }
        int OpponentId { get; set; }
        string DescriptionText { get; }
        DateTime EndDate { get; set; }
    }
}
