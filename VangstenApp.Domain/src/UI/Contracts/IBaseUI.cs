using System;

namespace VangstenApp.Domain.UI.Contracts
{
    /// <summary>
    /// Basic user interaction: displaying alert and progress messages.
    /// </summary>
    public interface IBaseUI
    {
        void ShowToastDialog(string text);
        void ShowProgressDialog(string title, string text);
        void HideProgressDialog();
        /// <summary>
        /// proceed defaults to null, so callers may omit a follow-up action.
        /// </summary>
        void ShowOKMessage(string title, string text, Action proceed = null);
        void Finish();
    }
}
