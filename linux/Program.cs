using System;
using System.Linq;
using System.Threading.Tasks;
using FormsConsole;
using Xamarin.Forms;

namespace NetSpeed2.Linux
{
    /// <summary>
    /// The Linux head: starts the app in the stand-in Forms platform, with a text console as its
    /// screen. Idiom Desktop, or Phone when given --phone.
    /// </summary>
    public static class Program
    {
        public static App Start(bool phone)
        {
            Host.Init(phone ? TargetIdiom.Phone : TargetIdiom.Desktop);
            var app = new App();
            app.SendStart();
            return app;
        }

        static Task Main(string[] args) => new ConsoleScreen(Start(args.Contains("--phone"))).Run(Console.In);
    }
}
