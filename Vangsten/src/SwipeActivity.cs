/*
 * Swipe-enabled base activity that adds an ActivityHelper and a PointUrl that turns on dev mode
 * when the "devmode" metadata integer is 1.
 */
using Android.App;

using Vangsten.Helpers;

namespace Vangsten
{
	[Activity]
	public class SwipeActivity : Global.Android.Base.BaseSwipeActivity
	{
		protected readonly ActivityHelper _activityHelper;

		public SwipeActivity()
		{
			_activityHelper = new ActivityHelper(_superActivityHelper);
		}

		public string PointUrl(string url)
		{
			return _activityHelper.PointUrl(url, GetMetadataInt("devmode", 0) == 1);
		}

	}
}
