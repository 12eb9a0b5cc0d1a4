/*
 * Horizontal scroll view that ScrollViewHandler reads and positions, items numbered from 1.
 */
namespace Global.Contracts
{
    public interface IScrollView
    {
        int ChildCount { get; }        

        int TotalWidth { get; }

        int ScrollX { set; }

        int CurrentItem { get; set; }
    }
}
