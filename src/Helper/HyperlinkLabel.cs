/*
 * A Label styled and wired as a link: underlined, with 12 units of vertical margin, and a tap
 * opens Url through Xamarin.Essentials Launcher.
 */
using System;
using Xamarin.Forms;

namespace NetSpeed2.Helper
{
    public class HyperlinkLabel : Label
    {
        public static readonly BindableProperty UrlProperty =
            BindableProperty.Create(nameof(Url), typeof(string), typeof(HyperlinkLabel), null, BindingMode.OneWay);

        public string Url
        {
            get => (string)GetValue(UrlProperty);
            set => SetValue(UrlProperty, value);
        }

        public HyperlinkLabel()
        {
            TextDecorations = TextDecorations.Underline;
            Margin = new Thickness(0, 12);
            GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(async () => {
                    // Url is read at tap time, so a value bound after construction is the one
                    // opened.
                    await Xamarin.Essentials.Launcher.OpenAsync(Url);
                })
            });
        }
    }
}
