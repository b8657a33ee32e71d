// Stand-in for Syncfusion's SfButton: its renderer is not rebuilt, so it is a plain Button (a tap
// runs its Command) with the one property the XAML sets that Button lacks.
using Xamarin.Forms;

namespace Syncfusion.XForms.Buttons
{
    public class SfButton : Button
    {
        public TextAlignment VerticalTextAlignment { get; set; }
    }
}
