using System.Globalization;
using System.Resources;

namespace TelviRa.ResX
{
    /// <summary>
    /// Strongly typed access to AppResources.resx, the app's UI text.
    /// </summary>
    public class AppResources
    {
        static ResourceManager resourceMan;

        public static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new ResourceManager("TelviRa.ResX.AppResources", typeof(AppResources).Assembly);
                return resourceMan;
            }
        }

        public static CultureInfo Culture { get; set; }
    }
}
