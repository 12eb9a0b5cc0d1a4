/*
 * Catch screen contract that is also the catch viewmodel. It adds indexed picture display by
 * stream or URI, enable and disable, weather and SpecRec status, and a Step value.
 */
using System.IO;
using VangstenApp.Domain.Data.Contracts;

namespace VangstenApp.Domain.UI.Contracts
{
    public interface ICatchUI : IBaseUI, ICatchViewmodel
    {
        void ShowPictureFromStream(Stream strm, int pictureIndex);
        void ShowPictureFromUri(string uri, int pictureIndex);
        void Disable();
        void Enable();
        void Ready();
        void SetWeatherStatus(string status);
        void SetSpecRecResult(string status, string[] species, string[] scores);
        int Step { get; set; }
    }
}
