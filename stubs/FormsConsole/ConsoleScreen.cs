// Stand-in for the phone's screen: a text console. After each input line it prints the page shown
// (labels, numbered buttons, tappable labels, pickers and collection items, progress bars), then
// the visible flyout items and the flyout footer. Input: "n" taps or opens control n, "n text"
// picks option text of picker n, "back" pops the page, an empty line redraws, "quit" exits.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace FormsConsole
{
    public class ConsoleScreen
    {
        readonly Application app;
        readonly List<Action<string>> controls = new List<Action<string>>();
        List<string> lines = new List<string>();

        public ConsoleScreen(Application app)
        {
            this.app = app;
            // As a renderer would: the shell is on screen, so its alerts are shown.
            Shell.IsPlatformEnabled = true;
        }

        public Shell Shell => (Shell)app.MainPage;

        /// <summary>The page shown; a flyout item's page is created when it is first shown.</summary>
        public Page Page
        {
            get
            {
                var content = Shell.CurrentItem?.CurrentItem?.CurrentItem;
                if (content != null)
                    ((IShellContentController)content).GetOrCreateContent();
                return Shell.CurrentPage;
            }
        }

        public async Task Run(TextReader input)
        {
            Draw();
            string line;
            while ((line = input.ReadLine()) != null && line.Trim() != "quit")
            {
                await Input(line);
                Draw();
            }
            await app.SendSleepAsync();
        }

        public async Task Input(string line)
        {
            line = line.Trim();
            if (line == "back")
            {
                if (Shell.Navigation.NavigationStack.Count > 1)
                    await Shell.Navigation.PopAsync();
                return;
            }
            var parts = line.Split(new[] { ' ' }, 2);
            if (int.TryParse(parts[0], out int n) && n >= 1 && n <= controls.Count)
                controls[n - 1](parts.Length > 1 ? parts[1] : null);
        }

        public string Draw()
        {
            controls.Clear();
            lines = new List<string>();
            var page = Page;
            lines.Add($"== {page?.Title} ==");
            if (page != null)
                Walk(page);
            lines.Add("-- menu --");
            foreach (var item in Shell.Items.Where(i => i.IsVisible))
                Control(item.Title, _ => Shell.CurrentItem = item);
            if (Shell.FlyoutFooter is View footer)
                Walk(footer);
            var text = string.Join(Environment.NewLine, lines);
            Console.WriteLine(text);
            return text;
        }

        void Control(string text, Action<string> use)
        {
            controls.Add(use);
            lines.Add($"[{controls.Count}] {text}");
        }

        static bool IsPlain(Element element) =>
            element is Label label && label.IsVisible && label.GestureRecognizers.Count == 0;

        void Walk(Element element)
        {
            if (element is VisualElement visual && !visual.IsVisible)
                return;
            switch (element)
            {
                case Button button:
                    Control(button.Text, _ => ((IButtonController)button).SendClicked());
                    return;
                case Label label when label.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault() is TapGestureRecognizer tap:
                    Control(label.Text, _ => tap.SendTapped(label));
                    return;
                case Label label:
                    if (!string.IsNullOrEmpty(label.Text))
                        lines.Add(label.Text);
                    return;
                case Picker picker:
                    Control($"{picker.SelectedItem} ({string.Join(" | ", picker.Items)})", text =>
                    {
                        if (picker.Items.Contains(text))
                            picker.SelectedIndex = picker.Items.IndexOf(text);
                    });
                    return;
                case ProgressBar bar:
                    lines.Add($"{Math.Round(bar.Progress * 100)} %");
                    return;
                case CollectionView collection:
                    WalkItems(collection);
                    return;
            }
            // The labels of one layout that stand together are printed on one line.
            var texts = new List<string>();
            foreach (var child in ((IElementController)element).LogicalChildren)
            {
                if (IsPlain(child))
                {
                    texts.Add(((Label)child).Text);
                    continue;
                }
                AddLine(texts);
                Walk(child);
            }
            AddLine(texts);
        }

        void AddLine(List<string> texts)
        {
            var joined = string.Join(" ", texts.Where(t => !string.IsNullOrEmpty(t)));
            if (joined != "")
                lines.Add(joined);
            texts.Clear();
        }

        /// <summary>Each item is its template filled for it, after its number.</summary>
        void WalkItems(CollectionView collection)
        {
            if (collection.Header is View header)
                Walk(header);
            foreach (var item in (collection.ItemsSource as IEnumerable)?.Cast<object>().ToList() ?? new List<object>())
            {
                var view = (View)collection.ItemTemplate.CreateContent();
                view.BindingContext = item;
                Control("", _ =>
                {
                    collection.SelectedItem = null;
                    collection.SelectedItem = item;
                });
                int at = lines.Count;
                Walk(view);
                lines[at - 1] += string.Join(" ", lines.Skip(at));
                lines.RemoveRange(at, lines.Count - at);
            }
        }
    }
}
