/*
 * Page variant that hides the title image in landscape and shows it otherwise each time its size
 * is allocated, unless Disable_Banner is set.
 */
using TelviRa.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelviRa.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public class TitleMenuOKCancelContentPageNoScroll : TitleMenuOKCancelContentPage
    {

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            if (!Disable_Banner)
            {
                // A square size counts as portrait and shows the image.
                if (width > height)
                {
                    this.TitleImg_Visible = false;
                }
                else
                {
                    this.TitleImg_Visible = true;
                }
            }
        }

    }
}
