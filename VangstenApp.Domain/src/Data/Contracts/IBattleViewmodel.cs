/*
 * Shape of battle data shared between model and screen. Id is nullable while RemoteId is not, and
 * EndTime is kept as a string beside EndDate.
 */
using System;

namespace VangstenApp.Domain.Data.Contracts
{
    public interface IBattleViewmodel
    {
        int? Id { get; set; }
        int RemoteId { get; set; }
        string Status { get; set; }
        string Description { get; set; }
        DateTime Date { get; set; }
        DateTime EndDate { get; set; }

        string EndTime { get; set; }
        string Opponents { get; set; }
        int ChallengerId { get; set; }
        int OpponentId { get; set; }
        int WinnerId { get; set; }
        string Species { get; set; }
    }
}
