/*
 * Holds a SpecRec outcome. It carries either an error text in Status alone, or parallel Species
 * and Scores arrays with their Guid, in which case Status stays null.
 */
using System;

namespace VangstenApp.Domain.Data.Models
{
    public class SpecRecResult
    {
        public string Status { get; set; }
        public Guid Guid { get; set; }
        public string[] Species { get; set; }
        public string[] Scores { get; set; }
        public SpecRecResult()
        {
        }
        public SpecRecResult(string errorMessage)
        {
            Status = errorMessage;
        }
        public SpecRecResult(string[] species, string[] scores, Guid guid)
        {
            Guid = guid;
            Species = species;
            Scores = scores;
        }
    }
}
