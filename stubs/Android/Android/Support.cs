// Stand-in for the Android Support library surface src uses: Android.Support.V4.App.ActivityCompat,
// Android.Support.V4.Content.ContextCompat and Android.Support.V7.App.AppCompatActivity. Permissions
// are answered by AndroidHost; drawables resolve to blank BitmapDrawable placeholders.
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Graphics.Drawables;
using Xamarin.Forms.Platform.Android;

namespace Android.Support.V4.Content
{
    public class ContextCompat
    {
        public static Permission CheckSelfPermission(Context context, string permission)
            => AndroidHost.IsPermissionGranted(permission) ? Permission.Granted : Permission.Denied;

        /// <summary>A blank 48x48 placeholder bitmap named after the resource; id 0 or an unknown id throws as Android does.</summary>
        public static Drawable GetDrawable(Context context, int id)
        {
            var res = context?.Resources ?? Android.Content.Res.Resources.System;
            string name = id == 0 ? null : res.GetResourceEntryName(id);
            if (name == null)
                throw new Android.Content.Res.Resources.NotFoundException("Resource ID #0x" + id.ToString("x"));
            return new BitmapDrawable(res, new Bitmap(name, 48, 48));
        }
    }
}

namespace Android.Support.V4.App
{
    public class ActivityCompat : Android.Support.V4.Content.ContextCompat
    {
        public static void RequestPermissions(Activity activity, string[] permissions, int requestCode)
            => AndroidHost.RequestPermissions(activity, permissions, requestCode);
    }
}

namespace Android.Support.V7.App
{
    public class AppCompatActivity : Activity { }
}
