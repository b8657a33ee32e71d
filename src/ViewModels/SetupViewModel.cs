/*
 * Keeps one shared SetupModel saved as JSON under the setup key of Application.Current.Properties.
 * Setup stays null until Load runs, which deserializes the stored JSON or, on first run, builds
 * defaults of Dark and 10 seconds; Save writes the current Setup back over the key.
 */
using Newtonsoft.Json;
using NetSpeed2.Models;
using System.Collections.Generic;
using Xamarin.Forms;

namespace NetSpeed2.ViewModels
{
    public static class SetupViewModel
    {

        static public SetupModel Setup { get; set; }
        /// <summary>
        /// These texts match what ColorModeToStringConverter and TestTimeSpanIntConverter produce,
        /// so a converted value equals one of the list items.
        /// </summary>
        static public List<string> ColorModeList = new List<string>
        {
            "System",
            "Light",
            "Dark"
        };


        static public List<string> TestTimeSpanList = new List<string>
        {
            "5 seconds",
            "10 seconds",
            "15 seconds",
            "20 seconds"
        };

        static public void Load()
        {
            LoadSetup();


        }

        static void LoadSetup()
        {
            if (Application.Current.Properties.ContainsKey("setup"))
                Setup = JsonConvert.DeserializeObject<SetupModel>(Application.Current.Properties["setup"].ToString());
            else
            {
                Setup = new SetupModel();
                loadDefaultValues();

            }
        }

        static void loadDefaultValues()
        {
            Setup.ColorMode = OSAppTheme.Dark;
            Setup.TestTimeSpan = 10;
        }

        static public void Save()
        {
            SaveSetup();
        }

        static void SaveSetup()
        {
            // Newtonsoft writes ColorMode as its enum number by default.
            string json = JsonConvert.SerializeObject(Setup);
            Application.Current.Properties["setup"] = json;
        }

    }
}
