// Stands in for Android.Provider.MediaStore of Mono.Android: the images uri and column name of the media store.

namespace Android.Provider
{
    public sealed class MediaStore : Java.Lang.Object
    {
        public sealed class Images : Java.Lang.Object
        {
            public sealed class Media : Java.Lang.Object
            {
                public static Android.Net.Uri ExternalContentUri => Android.Net.Uri.Parse("content://media/external/images/media");

                public static class InterfaceConsts
                {
                    public const string Data = "_data";
                }
            }
        }
    }
}
