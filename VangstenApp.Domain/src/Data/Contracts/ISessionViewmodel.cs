/*
 * Shape of a session shared by the session model and screen. The end date is nullable, start and
 * end times are strings, and CurrentSessionString carries a ready-made summary.
 */
using System;

namespace VangstenApp.Domain.Data.Contracts
{
    public interface ISessionViewmodel
    {
        int? Id { get; set; }
        int RemoteId { get; set; }
        int UserId { get; set; }
        DateTime Date { get; set; }
        DateTime? DateEnd { get; set; }
        string TimeStart { get; set; }
        string TimeEnd { get; set; }
        byte Rods { get; set; }
        string Species { get; set; }
        string Comments { get; set; }
        string Status { get; set; }
        string LatLong { get; set; }
        string CurrentSessionString { get; set; }
    }
}
