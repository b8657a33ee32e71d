/*
 * Code-behind for a content view whose XAML markup is compiled at build time.
 */
using NetSpeed2.ViewModels;
using NetSpeed2.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NetSpeed2.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MagicHistory : ContentView
    {
        public MagicHistory()
        {
            // Builds the child elements declared in the XAML; without this call the view stays
            // empty.
            InitializeComponent();
        }
    }
}
