/*
 * Settings object holding the theme choice and test length, which SetupViewModel stores as JSON.
 */
namespace NetSpeed2.ViewModels
{
    using NetSpeed2.Models;
    using Xamarin.Forms;

    public class SetupModel : CommonBase
    {
        public OSAppTheme ColorMode { get; set; }
        public int TestTimeSpan { get; set; }
    }



}
