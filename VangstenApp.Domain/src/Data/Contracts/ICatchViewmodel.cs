/*
 * Shape of one catch record shared between model and screen. Weight and the weather fields are
 * strings, while count, length and depths are ints. Bait is held both as one combined BaitString
 * and as separate name, colour and length fields, and nothing here keeps the two in step. Id is
 * nullable, RemoteId is not.
 */
using System;

namespace VangstenApp.Domain.Data.Contracts
{
    public interface ICatchViewmodel
    {
        int? Id { get; set; }
        int RemoteId { get; set; }

        int Count { get; set; }
        string Fish { get; set; }
        string Species { get; set; }
        string Method { get; set; }
        string Technique { get; set; }
        int Length { get; set; }
        string LengthClass { get; set; }
        string Weight { get; set; }
        string BaitString { get; set; }

        string BaitName { get; set; }
        string BaitColour { get; set; }
        int BaitLength { get; set; }
        string WaterType { get; set; }
        string LatLong { get; set; }
        DateTime Date { get; set; }
        string Time { get; set; }
        int WaterDepth { get; set; }
        int CatchDepth { get; set; }
        string Comments { get; set; }
        string Picture { get; set; }
        bool PictureIsPrivate { get; set; }
        int Type { get; set; }
        string Temperature { get; set; }
        string Pressure { get; set; }
        string WindDirection { get; set; }
        string WindForce { get; set; }
        string WithBuddy { get; set; }
    }
}
