using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelviRa.ResX
{
    /// <summary>
    /// {lang:Translate KEY} in XAML, or ProvideValue("KEY") in code: the text of KEY in AppResources
    /// for the current culture; a key with no text gives the key itself.
    /// </summary>
    [ContentProperty("Text")]
    public class TranslateExtension : IMarkupExtension
    {
        public string Text { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            return ProvideValue(Text);
        }

        public string ProvideValue(string key)
        {
            if (key == null)
                return "";
            return AppResources.ResourceManager.GetString(key, AppResources.Culture) ?? key;
        }
    }
}
