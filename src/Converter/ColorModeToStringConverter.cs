/*
 * Turns an OSAppTheme into the text shown for the color mode setting, matching the entries of
 * SetupViewModel.ColorModeList; ConvertBack returns null, so the conversion runs one way only.
 */
namespace NetSpeed2.Converter
{
    using System;
    using Xamarin.Forms;

    class ColorModeToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string colourString = "Dark";

            // Unboxing needs a boxed OSAppTheme; a null or any other type throws.
            switch ((OSAppTheme)value)
            {
                case OSAppTheme.Light:
                    colourString = "Light";
                    break;
                case OSAppTheme.Dark:
                    colourString = "Dark";
                    break;

                // OSAppTheme.Unspecified lands here and shows as System.
                default:
                    colourString = "System";
                    break;

            }

            return colourString;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
