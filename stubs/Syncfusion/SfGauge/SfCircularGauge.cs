// Stand-in for Syncfusion's circular gauge: its renderer is not rebuilt, so these classes only keep
// the values SpeedPage.xaml sets and hand the page's binding context on to scales and pointers.
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace Syncfusion.SfGauge.XForms
{
    /// <summary>
    /// Nothing is drawn in this stub, unlike Syncfusion's gauge, which renders its scales and
    /// pointers; the properties only hold what is set.
    /// </summary>
    public class SfCircularGauge : View
    {
        public ObservableCollection<Scale> Scales { get; } = new ObservableCollection<Scale>();

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            foreach (var scale in Scales)
                SetInheritedBindingContext(scale, BindingContext);
        }
    }

    public class Scale : BindableObject
    {
        public static readonly BindableProperty LabelColorProperty =
            BindableProperty.Create(nameof(LabelColor), typeof(Color), typeof(Scale), Color.Default);

        public Color LabelColor { get => (Color)GetValue(LabelColorProperty); set => SetValue(LabelColorProperty, value); }
        public double StartValue { get; set; }
        public double EndValue { get; set; }
        public double Interval { get; set; }
        public int MinorTicksPerInterval { get; set; }
        public double LabelFontSize { get; set; }
        public Color RimColor { get; set; }
        public ObservableCollection<Pointer> Pointers { get; } = new ObservableCollection<Pointer>();

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            foreach (var pointer in Pointers)
                SetInheritedBindingContext(pointer, BindingContext);
        }
    }

    public abstract class Pointer : BindableObject
    {
        public static readonly BindableProperty ValueProperty =
            BindableProperty.Create(nameof(Value), typeof(double), typeof(Pointer), 0.0);

        public double Value { get => (double)GetValue(ValueProperty); set => SetValue(ValueProperty, value); }
        public Color Color { get; set; }
        public double Thickness { get; set; }
        /// <summary>
        /// Animation settings change nothing here, because no pointer is drawn or moved.
        /// </summary>
        public bool EnableAnimation { get; set; }
        public double AnimationDuration { get; set; }
    }

    public class RangePointer : Pointer
    {
        public double Offset { get; set; }
    }

    public enum PointerType
    {
        Triangle
    }

    public class NeedlePointer : Pointer
    {
        public static readonly BindableProperty TailColorProperty =
            BindableProperty.Create(nameof(TailColor), typeof(Color), typeof(NeedlePointer), Color.Default);

        public static readonly BindableProperty KnobStrokeColorProperty =
            BindableProperty.Create(nameof(KnobStrokeColor), typeof(Color), typeof(NeedlePointer), Color.Default);

        public Color TailColor { get => (Color)GetValue(TailColorProperty); set => SetValue(TailColorProperty, value); }
        public Color KnobStrokeColor { get => (Color)GetValue(KnobStrokeColorProperty); set => SetValue(KnobStrokeColorProperty, value); }
        public double LengthFactor { get; set; }
        public Color KnobColor { get; set; }
        public double TailLengthFactor { get; set; }
        public PointerType Type { get; set; }
        public double KnobRadius { get; set; }
        public double TailStrokeWidth { get; set; }
        public Color TailStrokeColor { get; set; }
        public double KnobStrokeWidth { get; set; }
    }
}
