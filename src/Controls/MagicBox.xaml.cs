/*
 * Defines a reusable Xamarin.Forms view whose key, value, unit, value font size and value colour
 * are bindable properties, so a page can set them from XAML or bindings. The visual layout comes
 * from the companion XAML, which InitializeComponent loads in the constructor. Each property
 * setter calls SetValue only when the new value differs from the stored one. The change callbacks
 * for Key, Value and Unit pass the new value back into those setters, and the equality check stops
 * that write from happening twice.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NetSpeed2.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MagicBox : ContentView
    {
        /// <summary>
        /// The font size is stored as a string rather than a number, and its default is the text
        /// "Default".
        /// </summary>
        public static readonly BindableProperty ValueFontSizeProperty = BindableProperty.Create("ValueFontSize",
            typeof(string),
            typeof(MagicBox),
            "Default");

        /// <summary>
        /// The registered name "ValueTextColor" must match the property name and the XAML binding
        /// path.
        /// </summary>
        public static readonly BindableProperty ValueTextColorProperty = BindableProperty.Create("ValueTextColor",
            typeof(Color),
            typeof(MagicBox),
            Color.Green);

        /// <summary>
        /// Key, Value and Unit all default to the empty string. Each one registers a change
        /// callback that copies the new value into its CLR property.
        /// </summary>
        public static BindableProperty KeyProperty = BindableProperty.Create("Key",
       typeof(string),
       typeof(ContentView),
       string.Empty,
       propertyChanged: HandleKeyTextPropertyChanged);

        public static BindableProperty ValueProperty = BindableProperty.Create("Value",
            typeof(string),
            typeof(ContentView),
            string.Empty,
            propertyChanged: HandleValueTextPropertyChanged);

        public static BindableProperty UnitProperty = BindableProperty.Create("Unit",
            typeof(string),
            typeof(ContentView),
            string.Empty,
            propertyChanged: HandleUnitTextPropertyChanged);
    
    /// <summary>
    /// The callback runs once the bindable store already holds newValue, so the setter finds the
    /// two equal and skips SetValue. If the bindable is not a MagicBox, the as-cast yields null and
    /// the callback does nothing.
    /// </summary>
    private static void HandleKeyTextPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var self = bindable as MagicBox;
            if (self != null)
            {
                self.Key = (string)newValue;
            }
        }

        private static void HandleValueTextPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var self = bindable as MagicBox;
            if (self != null)
            {
                self.Value = (string)newValue;
            }
        }

        private static void HandleUnitTextPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var self = bindable as MagicBox;
            if (self != null)
            {
                self.Unit = (string)newValue;
            }
        }

        public string ValueFontSize
        {
            get { return (string)GetValue(ValueFontSizeProperty); }
            set
            {
                // The != operator on strings compares their content, so assigning the same text
                // again is a no-op.
                if (value != ValueFontSize)
                {
                    SetValue(ValueFontSizeProperty, value);
                }
            }
        }

        public string Key {
            get => (string)GetValue(KeyProperty);
            set {
                if (value != Key)
                {
                    SetValue(KeyProperty, value);
                }
            }
        }

        public string Value
        {
            get => (string)GetValue(ValueProperty);
            set
            {
                if (value != Value)
                {
                    SetValue(ValueProperty, value);
                }
            }
        }

        public string Unit
        {

            get => (string)GetValue(UnitProperty);
            set
            {
                if (value != Unit)
                {
                    SetValue(UnitProperty, value);
                }
            }
        }

        public Color ValueTextColor
        {
            get { return (Color)GetValue(ValueTextColorProperty); }
            set
            {
                // The Color comparison checks its components, so assigning an equal colour does
                // not call SetValue or raise a change.
                if (value != ValueTextColor)
                {
                    SetValue(ValueTextColorProperty, value);
                }
            }
        }
        public MagicBox()
        {
            // Builds the child views from the XAML, which is compiled at build time because of the
            // XamlCompilation attribute on the class.
            InitializeComponent();
        }
    }
}
