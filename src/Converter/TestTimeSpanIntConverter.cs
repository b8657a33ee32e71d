/*
 * Turns a test length in seconds into the matching text of SetupViewModel.TestTimeSpanList;
 * ConvertBack returns null, so it only converts toward the view.
 */
namespace NetSpeed2.Converter
{
    using System;
    using Xamarin.Forms;
    class TestTimeSpanIntConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Any value other than 5, 10, 15 or 20 keeps this text, so 7 shows as 10 seconds.
            string TestTimeSpanString = "10 seconds";

            // Going through ToString accepts an int or numeric text; null throws, and non-integer
            // text throws FormatException.
            switch (int.Parse(value.ToString()))
            {
                case 5:
                    TestTimeSpanString = "5 seconds";
                    break;
                case 10:
                    TestTimeSpanString = "10 seconds";
                    break;
                case 15:
                    TestTimeSpanString = "15 seconds";
                    break;
                case 20:
                    TestTimeSpanString = "20 seconds";
                    break;

            }

            return TestTimeSpanString;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
