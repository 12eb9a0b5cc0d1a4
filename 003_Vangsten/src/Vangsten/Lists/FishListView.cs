using Android.App;
using Vangsten.Bases;

namespace Vangsten
{
    [Activity]
    public class FishListView : SuperActivity
    {
    }
}
