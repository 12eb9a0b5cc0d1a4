/*
 * Gives list items a secondary text line through a read-only InfoString.
 */
namespace VangstenApp.Domain.Data.Contracts
{
    public interface IInfoLabel
    {
        string InfoString { get; }
    }
}
