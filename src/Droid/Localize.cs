using System.Globalization;
using System.Threading;
using TelviRa.ResX;

[assembly: Xamarin.Forms.Dependency(typeof(TelviRa.Droid.Localize))]
namespace TelviRa.Droid
{
    /// <summary>
    /// The device's culture for AppResources (ILocalize, asked for by App).
    /// </summary>
    public class Localize : ILocalize
    {
        public CultureInfo GetCurrentCultureInfo()
        {
            return CultureInfo.CurrentUICulture;
        }

        public void SetLocale(CultureInfo ci)
        {
            Thread.CurrentThread.CurrentCulture = ci;
            Thread.CurrentThread.CurrentUICulture = ci;
        }
    }
}
