using Android.App;
using Vangsten.Bases;

namespace Vangsten
{
    [Activity]
    public class EditSession : SuperMapActivity
    {
    }
}
