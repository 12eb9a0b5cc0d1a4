/*
 * Signup screen contract: exposes email and names, plus a SignupOK callback.
 */
namespace VangstenApp.Domain.UI.Contracts
{
    public interface ISignupUi : IBaseUI
    {
        string Email { get; }
        string FirstName { get; }
        string LastName { get; }
        void SignupOK();
    }
}
