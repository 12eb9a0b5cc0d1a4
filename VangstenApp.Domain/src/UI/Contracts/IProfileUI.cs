/*
 * Profile screen contract: editable personal text fields, a new picture URI, and a call to show
 * the local picture.
 */
namespace VangstenApp.Domain.UI.Contracts
{
    public interface IProfileUI : IBaseUI
    {
        string FirstName { get; set; }
        string LastName { get; set; }
        string State { get; set; }
        string City { get; set; }
        string Equipment { get; set; }
        string Bio { get; set; }

        string NewPictureUri { get; set; }
        void ShowLocalPicture();
    }
}
