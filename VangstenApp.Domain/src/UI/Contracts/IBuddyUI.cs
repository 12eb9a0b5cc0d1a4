/*
 * Buddy screen contract: name, user id, active and permission flags, plus a picture set from a
 * stream.
 */
using System.IO;

namespace VangstenApp.Domain.UI.Contracts
{
    public interface IBuddyUI : IBaseUI
    {
        string Name { get; set; }
        int UserId { get; }
        bool Active { get; set; }
        bool CanSeeLocations { get; set; }
        bool CanSeePrivateData { get; set; }

        void SetPicFromStrm(Stream strm);
    }
}
