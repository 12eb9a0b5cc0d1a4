/*
 * Bait screen contract: exposes type, name and brand, and accepts a bait string to select.
 */
using Global.UI.Contracts;

namespace VangstenApp.Domain.UI.Contracts
{
    public interface IBaitUI : IBaseUI
    {
        string BaitType { get; }
        string Name { get; }
        string Brand { get; }
        void SelectBaitstring(string baitString);
    }
}
