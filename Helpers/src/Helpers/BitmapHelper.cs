/*
 * Loads images downsampled to a target width from a content URI or a file path. It can rotate URI
 * images upright from their Exif orientation, and it crops bitmaps to centred squares with rounded
 * corners. Each loader decodes twice: first bounds only, so CalculateInSampleSize can pick a
 * power-of-two sample factor, then the real decode. Rotation needs a file path, which
 * GetPathToImage resolves through the MediaStore.
 */
using System;
using Android.App;
using Android.Content;
using Android.Database;
using Android.Graphics;
using Android.Media;
using Android.Net;
using Android.Provider;

namespace Global.Android.Helpers
{
    public class BitmapHelper
    {
        /// <summary>
        /// Doubles the sample factor while half the source width divided by it still exceeds
        /// reqWidth, so when the factor is above 1 the decoded width stays above reqWidth. Example:
        /// for width 4000 and reqWidth 500, 2000/1 and 2000/2 exceed 500 but 2000/4 does not,
        /// giving 4 and a decoded width of 1000. A width at or below reqWidth gives 1.
        /// </summary>
        public static int CalculateInSampleSize(BitmapFactory.Options options, int reqWidth)
        {
            var width = options.OutWidth;
            var height = options.OutHeight;
            var inSampleSize = 1;

            if (width > reqWidth)
            {
                var halfWidth = width / 2;

                while (halfWidth / inSampleSize > reqWidth)
                {
                    inSampleSize *= 2;
                }
            }

            return inSampleSize;
        }

        public static Bitmap SizedFromUri(Context context, global::Android.Net.Uri uri, int maxWidth, bool autoCorrectRotation = true)
        {
            Bitmap ret = null;
            var fd = context.ContentResolver.OpenAssetFileDescriptor(uri, "r");
            // The bounds-only pass fills OutWidth and OutHeight without allocating pixels.
            var options = new BitmapFactory.Options { InJustDecodeBounds = true };
            BitmapFactory.DecodeFileDescriptor(fd.FileDescriptor, null, options);
            options.InSampleSize = CalculateInSampleSize(options, maxWidth);
            options.InJustDecodeBounds = false;

            ret = BitmapFactory.DecodeFileDescriptor(fd.FileDescriptor, null, options);
            fd.Close();

            if (!autoCorrectRotation)
                return ret;

            // Any failure while resolving the path or reading Exif is swallowed, and the unrotated
            // bitmap is returned.
            try
            {
                // Exif orientation 6 is a 90° clockwise turn, 3 a 180° turn and 8 a 270° turn;
                // other values, including the mirrored ones and the default 1, leave the bitmap as
                // decoded.
                var orientation = (new ExifInterface(GetPathToImage(context, uri))).GetAttributeInt("Orientation", 1);
                var degree = 0;

                switch (orientation)
                {
                    case 6:
                        degree = 90;
                        break;
                    case 3:
                        degree = 180;
                        break;
                    case 8:
                        degree = 270;
                        break;
                }

                if (degree > 0)
                {
                    using (var matrix = new Matrix())
                    {
                        matrix.PreRotate(degree);
                        ret = Bitmap.CreateBitmap(ret, 0, 0, ret.Width, ret.Height, matrix, false);
                    }
                }
            }
            catch (Exception)
            {
            }

            return ret;
        }

        /// <summary>
        /// Reads the first column of the URI's first row as a document id and keeps the text after
        /// its last colon, so "image:42" gives "42" and a value with no colon is kept whole. That
        /// id is then looked up in the external images table to get its Data column path. A null
        /// second cursor yields null.
        /// </summary>
        public static string GetPathToImage(Context context, global::Android.Net.Uri uri)
        {
            var doc_id = "";
            using (var c1 = context.ContentResolver.Query(uri, null, null, null, null))
            {
                c1.MoveToFirst();
                var document_id = c1.GetString(0);
                doc_id = document_id.Substring(document_id.LastIndexOf(":") + 1);
            }

            string path = null;

            string selection = "_id =? ";
            using (var cursor = context.ContentResolver.Query(MediaStore.Images.Media.ExternalContentUri, null, selection, new string[] { doc_id }, null))
            {
                if (cursor == null) return path;
                var columnIndex = cursor.GetColumnIndexOrThrow(MediaStore.Images.Media.InterfaceConsts.Data);
                cursor.MoveToFirst();
                path = cursor.GetString(columnIndex);
            }
            return path;
        }

        public static Bitmap SizedFromPath(Context context, string path, int maxWidth)
        {
            var options = new BitmapFactory.Options { InJustDecodeBounds = true };
            BitmapFactory.DecodeFile(path, options);
            options.InSampleSize = CalculateInSampleSize(options, maxWidth);
            options.InJustDecodeBounds = false;

            return BitmapFactory.DecodeFile(path, options);
        }

        /// <summary>
        /// Resolves a path for URIs that expose the MediaStore Data column directly; a null cursor
        /// gives null.
        /// </summary>
        public static string GetPathToImage(Activity activity, global::Android.Net.Uri uri)
        {
            string path = null;

            // The projection contains the columns we want to return in our query.
            string[] projection = new[] { MediaStore.Images.Media.InterfaceConsts.Data };
            using (var cursor = activity.ManagedQuery(uri, projection, null, null, null))
            {
                if (cursor != null)
                {
                    var columnIndex = cursor.GetColumnIndexOrThrow(MediaStore.Images.Media.InterfaceConsts.Data);
                    cursor.MoveToFirst();
                    path = cursor.GetString(columnIndex);
                }
            }

            return path;
        }

         /// <summary>
         /// The source is first cropped to a centred square. A black rounded rectangle is drawn on
         /// a transparent canvas, then SrcIn keeps source pixels only where that shape is opaque,
         /// so corners of radius pixels become transparent.
         /// </summary>
         public static Bitmap getRoundedCornerBitmap(Bitmap source, int pixels)
         {
                Bitmap sourceSquare = GetSquare(source);
                Bitmap output = Bitmap.CreateBitmap(sourceSquare.Width,
                    sourceSquare.Height, Bitmap.Config.Argb8888);
                Canvas canvas = new Canvas(output);

                Color color = Color.Black;
                Paint paint = new Paint();


                Rect rect = new Rect(0, 0, sourceSquare.Width , sourceSquare.Height);
                RectF rectF = new RectF(rect);
                int roundPx = pixels;

                paint.AntiAlias = true;
                canvas.DrawARGB(0, 0, 0, 0);
                paint.Color = color;
                canvas.DrawRoundRect(rectF, roundPx, roundPx, paint);

                paint.SetXfermode(new PorterDuffXfermode(PorterDuff.Mode.SrcIn));
                canvas.DrawBitmap(sourceSquare, rect, rect, paint);

                return output;
          }

        /// <summary>
        /// Crops the centred square whose side is the shorter edge; for example, a 400×300 bitmap
        /// gives a 300×300 square starting at x = 200 - 150 = 50.
        /// </summary>
        public static Bitmap GetSquare(Bitmap srcBmp)
        {
            Bitmap dstBmp;

            if (srcBmp.Width >= srcBmp.Height)
            {

                dstBmp = Bitmap.CreateBitmap(
                  srcBmp,
                  srcBmp.Width / 2 - srcBmp.Height / 2,
                  0,
                  srcBmp.Height,
                  srcBmp.Height
                  );

            }
            else
            {

                dstBmp = Bitmap.CreateBitmap(
                  srcBmp,
                  0,
                  srcBmp.Height / 2 - srcBmp.Width / 2,
                  srcBmp.Width,
                  srcBmp.Width
                  );
            }

            return dstBmp;
        }
    }
}
