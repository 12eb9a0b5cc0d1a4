/*
 * Reads and sets a view's horizontal position and width as integers.
 */
namespace Global.Contracts
{
    public interface IViewHandler
    {
        int GetX();

        void SetX(int x);

        int GetWidth();

        void SetWidth(int width);
    }
}
