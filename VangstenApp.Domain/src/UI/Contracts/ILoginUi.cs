/*
 * Login screen contract: exposes email and password, plus a LoginOK callback.
 */
namespace VangstenApp.Domain.UI.Contracts
{
    public interface ILoginUi : IBaseUI
    {
        string Email { get; }
        string Password { get; }
        void LoginOK();
    }
}
