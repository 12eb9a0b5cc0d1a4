using Android.App;
using Vangsten.Bases;

namespace Vangsten
{
    [Activity]
    public class BaitListView : SuperActivity
    {
    }
}
