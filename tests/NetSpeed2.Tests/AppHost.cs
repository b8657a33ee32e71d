using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using FormsConsole;
using NetSpeed2.Linux;
using Xamarin.Essentials;
using Xunit;

// The App, its view models and DependencyService are process-wide.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace NetSpeed2.Tests
{
    /// <summary>Starts the app as the Linux head does, with its data in a folder of the tests' own.</summary>
    static class AppHost
    {
        static AppHost() =>
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), $"netspeed2-tests-{Environment.ProcessId}")).FullName);

        public static ConsoleScreen NewInstall(bool phone = false)
        {
            File.Delete(Path.Combine(FileSystem.AppDataDirectory, "properties.json"));
            return Restart(phone);
        }

        /// <summary>Starts the app and shows its first page, as the console does at start.</summary>
        public static ConsoleScreen Restart(bool phone = false)
        {
            var screen = new ConsoleScreen(Program.Start(phone));
            screen.Draw();
            return screen;
        }

        /// <summary>Types the number of the nth control shown as "[n] text", then the option to pick.</summary>
        public static Task Tap(this ConsoleScreen screen, string text, string pick = null, int nth = 0)
        {
            var controls = Regex.Matches(screen.Draw(), $@"\[(\d+)\] {Regex.Escape(text)}");
            Assert.True(controls.Count > nth, $"no control {text}");
            return screen.Input(controls[nth].Groups[1].Value + (pick == null ? "" : " " + pick));
        }

        /// <summary>What the app prints on standard output while it does the action.</summary>
        public static async Task<string> Printed(Func<Task> action)
        {
            var printed = new StringWriter();
            var console = Console.Out;
            Console.SetOut(printed);
            try
            {
                await action();
            }
            finally
            {
                Console.SetOut(console);
            }
            return printed.ToString();
        }

        /// <summary>Points a host name at another address in /etc/hosts while the action runs.</summary>
        public static async Task WhileHostIs(string name, string address, Func<Task> action)
        {
            var hosts = File.ReadAllText("/etc/hosts");
            File.WriteAllText("/etc/hosts", Regex.Replace(hosts, $@"(?m)^.*[ \t]{Regex.Escape(name)}([ \t].*)?$", $"{address} {name}"));
            try
            {
                await action();
            }
            finally
            {
                File.WriteAllText("/etc/hosts", hosts);
            }
        }

        public static async Task Until(Func<bool> condition, int seconds = 30)
        {
            for (var end = DateTime.Now.AddSeconds(seconds); !condition(); await Task.Delay(100))
                Assert.True(DateTime.Now < end, "timed out");
        }
    }
}
