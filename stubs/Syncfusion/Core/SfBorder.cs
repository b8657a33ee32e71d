// Stand-in for Syncfusion's SfBorder control: its renderer is not rebuilt, so it is a plain
// ContentView that keeps the border properties the XAML sets.
using Xamarin.Forms;

namespace Syncfusion.XForms.Border
{
    public class SfBorder : ContentView
    {
        public Color BorderColor { get; set; }
        public double BorderWidth { get; set; }
        public double CornerRadius { get; set; }
    }
}
