/*
 * Sets a label's text from one string, optionally marked completed, or from several strings.
 */
namespace Global.UI.Contracts
{
    public interface ITextLabelUpdater
    {
        void SetText(string text, bool completed = false);
        void SetText(string[] text);
    }
}
