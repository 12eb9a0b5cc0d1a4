/*
 * Menu that toggles or hides and raises DidShow and DidHide events.
 */
using System;

namespace Global.Contracts
{
    public interface ISlidingMenu
    {
        event EventHandler DidShow;

        event EventHandler DidHide;

        bool IsOpened { get; }

        void Toggle();

        void Hide();
    }
}
