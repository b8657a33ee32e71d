/*
 * Keeps the saved speed-test history in one static, shared collection. Load refills it from the
 * app's "history" property. Add and the delete command change it and then call Save, which writes
 * the whole list back as JSON, so the stored text follows every change.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Newtonsoft.Json;
using NetSpeed2.Models;
using Xamarin.Forms;

namespace NetSpeed2.ViewModels
{
    public static class HistoryViewModel
    {
        public static ObservableCollection<TestModel> HistoryCollection = new ObservableCollection<TestModel>();
        public static TestModel ModelItem { get; set; }

        public static void Load()
        {
            // Cleared and refilled in place rather than replaced, so repeated calls don't
            // duplicate entries and views bound to this collection keep the same instance; a
            // missing key leaves it empty.
            HistoryCollection.Clear();
            if (Application.Current.Properties.ContainsKey("history"))
            {
                ObservableCollection<TestModel> list = JsonConvert.DeserializeObject<ObservableCollection<TestModel>>(Application.Current.Properties["history"].ToString());

                foreach (var item in list)
                {
                    HistoryCollection.Add(item);
                }
            }
        }

        public static void Save()
        {
            string json = JsonConvert.SerializeObject(HistoryCollection);

            Application.Current.Properties["history"] = json;
        }
        public static void Add(TestModel model)
        {
            // Index 0 keeps the newest test at the top of the list.
            HistoryCollection.Insert(0, model);
            Save();
        }
        public static ICommand DeleteButtonCommand
        {
            get
            {
                return new Command((parameter) =>
                {
                    if (parameter == null) return;
                    TestModel testModel = parameter as TestModel;
                    HistoryCollection.Remove(testModel);
                    Save();
                });
            }
        }


        public static ICommand SelectionChangedCommand
        {
            get
            {
                return new Command(async (parameter) =>
                {
                    if (parameter == null) return;
                    // Set before navigating, so ModelItem already holds the tapped record when the
                    // detail route opens.
                    ModelItem = parameter as TestModel;
                    await Shell.Current.GoToAsync("HistoryDetailPage");
                });
            }
        }

    }
}
