/*
 * XAML markup extension that turns a resource name, given as element content or as Source, into an
 * ImageSource loaded from this assembly's embedded resources.
 */
namespace NetSpeed2.Helper
{
    using System;
    using System.Reflection;
    using Xamarin.Forms;
    using Xamarin.Forms.Internals;
    using Xamarin.Forms.Xaml;

    [Preserve(AllMembers = true)]
    [ContentProperty(nameof(Source))]
    public class ImageResourceExtension : IMarkupExtension
    {
        public string Source { get; set; }
        public object ProvideValue(IServiceProvider serviceProvider)
        {
            // A missing Source yields no image rather than an error.
            if (Source == null)
                return null;


            return ImageSource.FromResource(Source, Assembly.GetExecutingAssembly());
        }

    }
}
