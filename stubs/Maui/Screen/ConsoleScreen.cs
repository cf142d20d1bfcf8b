// Stand-in for the phone's screen and touch input (what Android and MAUI's handlers do): prints the current
// page as numbered text lines and carries out typed commands (tap, type, pick, check, select, answer, menu,
// back, show, quit) on the UI synchronization context.
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Maui.Controls;

namespace Microsoft.Maui.Screen
{
    public sealed class ConsoleScreen
    {
        /// <summary>One numbered line of the last render: what a ref can name.</summary>
        sealed class Item
        {
            public int Number;
            public string Type;
            public string Name;
            public string Text;
            public Element Element;          // the view (null for flyout titles and map features)
            public IScreenItemsView Owner;   // map features: their view
            public int FeatureIndex;
            public ShellContent Flyout;      // flyout titles
        }

        readonly UiSynchronizationContext ui = UiSynchronizationContext.Instance;
        List<Item> items = new();
        bool menuOpen;

        /// <summary>The current page as text (numbering the lines that commands can refer to).</summary>
        public string Render()
        {
            string text = null;
            ui.Run(() => text = RenderCore());
            return text;
        }

        /// <summary>Runs one command on the UI context, waits until the work it started is done, and returns the
        /// page as text — or one "error: …" line (changing nothing) for an unknown command or ref.</summary>
        public string Execute(string command)
        {
            string error = null;
            ui.Run(() =>
            {
                RenderCore(takeErrors: false); // numbering as the user last saw it
                try { error = Dispatch((command ?? "").Trim()); }
                catch (ScreenError e) { error = "error: " + e.Message; }
            });
            return error ?? Render();
        }

        /// <summary>Prints the page, then reads commands one a line until end of input or "quit", printing after each.</summary>
        public void Run(TextReader input, TextWriter output)
        {
            output.WriteLine(Render());
            output.Flush();
            string line;
            while ((line = input.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0) continue;
                if (line == "quit") break;
                output.WriteLine("> " + line);
                output.WriteLine(Execute(line));
                output.Flush();
            }
        }

        sealed class ScreenError : Exception
        {
            public ScreenError(string message) : base(message) { }
        }

        // ---------------------------------------------------------------- the current page

        static Page CurrentPage()
        {
            var main = Application.Current?.MainPage;
            return main is Shell shell ? shell.CurrentPage : main;
        }

        // ---------------------------------------------------------------- rendering

        string RenderCore(bool takeErrors = true)
        {
            var sb = new StringBuilder();
            items = new List<Item>();
            if (takeErrors)
                foreach (var ex in ui.TakeErrors())   // on a phone these would end the app
                    sb.AppendLine($"exception: {ex.GetType().FullName}: {ex.Message}");

            var page = CurrentPage();
            if (page == null) sb.AppendLine("== (no page) ==");
            else
            {
                sb.AppendLine($"== {page.GetType().Name}: {page.Title} ==");
                RenderChildren(page, sb, "");
            }

            if (menuOpen && Application.Current?.MainPage is Shell shell)
            {
                sb.AppendLine("-- menu --");
                if (shell.FlyoutHeader is Element header) RenderElement(header, sb, "");
                foreach (var content in FlyoutContents(shell))
                    Add(sb, "", new Item { Type = "ShellContent", Name = NameOf(content), Text = content.Title, Flyout = content });
                if (shell.FlyoutFooter is Element footer) RenderElement(footer, sb, "");
                sb.AppendLine("-- end menu --");
            }

            var request = UserRequest.Current;
            if (request != null)
                sb.AppendLine($"ALERT {request.Title}: {request.Message} [{string.Join(" | ", request.Buttons)}]");
            return sb.ToString().TrimEnd('\r', '\n');
        }

        void Add(StringBuilder sb, string indent, Item item)
        {
            item.Number = items.Count + 1;
            items.Add(item);
            var name = item.Owner != null ? "" : (item.Name ?? "-") + " ";
            sb.AppendLine($"{indent}#{item.Number} {item.Type} {name}{item.Text}".TrimEnd());
        }

        static string NameOf(Element e) => string.IsNullOrEmpty(e?.StyleId) ? "-" : e.StyleId;

        void RenderChildren(Element parent, StringBuilder sb, string indent)
        {
            if (parent is not IVisualTreeElement tree) return;
            foreach (var child in tree.GetVisualChildren())
                if (child is Element e) RenderElement(e, sb, indent);
        }

        void RenderElement(Element e, StringBuilder sb, string indent)
        {
            if (e is VisualElement ve && !ve.IsVisible) return;
            Item Line(string text) => new Item { Type = e.GetType().Name, Name = NameOf(e), Text = text, Element = e };

            switch (e)
            {
                case IScreenItemsView map:
                    var features = map.GetScreenItems();
                    for (int i = 0; i < features.Count; i++)
                        Add(sb, indent, new Item { Type = "feature", Text = $"{i}: {features[i]}", Owner = map, FeatureIndex = i, Element = e });
                    return;
                case Label label:
                    Add(sb, indent, Line(label.Text));
                    return;
                case Button button:
                    Add(sb, indent, Line(button.Text));
                    return;
                case ImageButton imageButton:
                    Add(sb, indent, Line(SourceText(imageButton.Source)));
                    return;
                case Entry entry:
                    Add(sb, indent, Line($"\"{entry.Text}\" ({entry.Placeholder})"));
                    return;
                case Picker picker:
                    var options = PickerItems(picker);
                    var selected = picker.SelectedIndex >= 0 && picker.SelectedIndex < options.Count ? options[picker.SelectedIndex] : "";
                    Add(sb, indent, Line($"{selected} [{string.Join(" | ", options)}]"));
                    return;
                case CheckBox checkBox:
                    Add(sb, indent, Line(Mark(checkBox.IsChecked)));
                    return;
                case Switch toggle:
                    Add(sb, indent, Line(Mark(toggle.IsToggled)));
                    return;
                case Image image:
                    // icons are skipped; tappable images and photos (a file path or an address) are listed
                    if (image.GestureRecognizers.OfType<TapGestureRecognizer>().Any() || IsPhoto(image.Source))
                        Add(sb, indent, Line(SourceText(image.Source)));
                    return;
                case WebView web:
                    Add(sb, indent, Line(WebText(web)));
                    return;
                case ActivityIndicator indicator:
                    if (indicator.IsRunning) Add(sb, indent, Line("(running)"));
                    return;
                case CollectionView list:
                    RenderCollection(list, sb, indent);
                    return;
            }

            if (e is View view && view.GestureRecognizers.OfType<TapGestureRecognizer>().Any())
                Add(sb, indent, Line("(tap)"));
            RenderChildren(e, sb, indent);
        }

        void RenderCollection(CollectionView list, StringBuilder sb, string indent)
        {
            Add(sb, indent, new Item { Type = "CollectionView", Name = NameOf(list), Text = $"({list.SelectionMode})", Element = list });
            var inner = indent + "  ";
            // visual children: the header's view (when there is a header), then one view per item (or the empty view)
            var children = ((IVisualTreeElement)list).GetVisualChildren().OfType<Element>().ToList();
            int first = list.Header != null && children.Count > 0 ? 1 : 0;
            if (first == 1) RenderElement(children[0], sb, inner);

            var source = ItemsOf(list);
            if (source.Count == 0)
            {
                foreach (var empty in children.Skip(first)) RenderElement(empty, sb, inner);
                return;
            }
            for (int i = 0; i < source.Count; i++)
            {
                bool isSelected = list.SelectionMode == SelectionMode.Single
                    ? list.SelectedItem != null && Equals(list.SelectedItem, source[i])
                    : list.SelectionMode == SelectionMode.Multiple && list.SelectedItems.Contains(source[i]);
                sb.AppendLine($"{inner}item {i}{(isSelected ? " [selected]" : "")}:");
                if (first + i < children.Count) RenderElement(children[first + i], sb, inner + "  ");
            }
        }

        static List<object> ItemsOf(CollectionView list) =>
            list.ItemsSource == null ? new List<object>() : list.ItemsSource.Cast<object>().ToList();

        static string Mark(bool on) => on ? "[x]" : "[ ]";

        static string SourceText(ImageSource source) => source switch
        {
            null => "",
            FileImageSource file => file.File,
            UriImageSource uri => uri.Uri?.ToString(),
            _ => source.ToString(),
        };

        static bool IsPhoto(ImageSource source) =>
            source is UriImageSource || source is FileImageSource f && f.File != null && Path.IsPathRooted(f.File);

        static string WebText(WebView web)
        {
            string html = (web.Source as HtmlWebViewSource)?.Html;
            if (html == null) return "";
            html = Regex.Replace(html, "<(script|style)[^>]*>.*?</\\1>", " ", RegexOptions.Singleline | RegexOptions.IgnoreCase);
            html = Regex.Replace(html, "<[^>]*>", " ");
            html = WebUtility.HtmlDecode(html);
            return Regex.Replace(html, "\\s+", " ").Trim();
        }

        static List<string> PickerItems(Picker picker) => picker.Items.ToList();

        static View TapTarget(Element e)
        {
            for (var cur = e; cur != null; cur = cur.Parent)
                if (cur is View v && v.GestureRecognizers.OfType<TapGestureRecognizer>().Any()) return v;
            return null;
        }

        static IEnumerable<ShellContent> FlyoutContents(Shell shell) =>
            from item in shell.Items
            where item.FlyoutItemIsVisible
            from section in item.Items
            where section.FlyoutItemIsVisible
            from content in section.Items
            where content.FlyoutItemIsVisible
            select content;

        // ---------------------------------------------------------------- commands

        string Dispatch(string command)
        {
            var space = command.IndexOf(' ');
            var verb = space < 0 ? command : command[..space];
            var rest = space < 0 ? "" : command[(space + 1)..].Trim();
            bool wasMenu = menuOpen;
            if (UserRequest.Current != null && verb is not ("answer" or "show"))
                throw new ScreenError("answer the alert first (answer <button text | file path | cancel>)");
            if (verb != "show") menuOpen = false;

            switch (verb)
            {
                case "show":
                    return null;
                case "tap":
                    Tap(Find(rest));
                    return null;
                case "type":
                    {
                        var (target, text) = FindWithArgs(rest);
                        if (target.Element is not Entry entry) throw new ScreenError($"{Describe(target)} is not an Entry");
                        // The whole text is set in one step, so TextChanged fires once, whereas
                        // typing on a phone changes the text a character at a time. Unlike Tap,
                        // this command does not check IsEnabled, so a disabled Entry still takes
                        // text here, while MAUI gives a disabled Entry no keyboard input.
                        entry.Text = text;
                        return null;
                    }
                case "pick":
                    {
                        var (target, arg) = FindWithArgs(rest);
                        if (target.Element is not Picker picker) throw new ScreenError($"{Describe(target)} is not a Picker");
                        var count = PickerItems(picker).Count;
                        if (!int.TryParse(arg, out var index) || index < 0 || index >= count)
                            throw new ScreenError($"pick needs an index from 0 to {count - 1}");
                        // No IsEnabled check is made here, so a disabled Picker still changes,
                        // while on a phone a disabled Picker does not open.
                        picker.SelectedIndex = index;
                        return null;
                    }
                case "check":
                    {
                        var target = Find(rest);
                        // Unlike Tap, this does not check IsEnabled, so a disabled CheckBox or
                        // Switch still flips here, while MAUI ignores touches on a disabled
                        // control.
                        switch (target.Element)
                        {
                            case CheckBox c: c.IsChecked = !c.IsChecked; break;
                            case Switch s: s.IsToggled = !s.IsToggled; break;
                            default: throw new ScreenError($"{Describe(target)} cannot be checked");
                        }
                        return null;
                    }
                case "select":
                    Select(rest);
                    return null;
                case "answer":
                    Answer(rest);
                    return null;
                case "menu":
                    if (Application.Current?.MainPage is not Shell shell) throw new ScreenError("this app has no menu");
                    if (rest.Length == 0) { menuOpen = true; return null; }
                    var content = FlyoutContents(shell).FirstOrDefault(c => c.Title == rest)
                        ?? throw new ScreenError($"no menu item \"{rest}\"");
                    GoTo(shell, content);
                    return null;
                case "back":
                    Back();
                    return null;
                default:
                    menuOpen = wasMenu;
                    throw new ScreenError($"unknown command \"{verb}\" (tap, type, pick, check, select, answer, menu, back, show, quit)");
            }
        }

        Item Find(string reference)
        {
            if (reference.Length == 0) throw new ScreenError("missing ref (#n, a name or a visible text)");
            Item found = null;
            if (reference.StartsWith('#') && int.TryParse(reference[1..], out var n))
                found = items.FirstOrDefault(i => i.Number == n);
            found ??= items.FirstOrDefault(i => i.Name == reference)
                ?? items.FirstOrDefault(i => i.Text == reference)
                ?? items.FirstOrDefault(i => i.Element is Entry en && (en.Placeholder == reference || en.Text == reference));
            return found ?? throw new ScreenError($"no element \"{reference}\" on the screen");
        }

        /// <summary>Splits "ref args…": the ref is the first word, or (for visible texts with spaces) the longest leading text that names an element.</summary>
        (Item, string) FindWithArgs(string rest)
        {
            var words = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            for (int k = words.Length; k >= 1; k--)
            {
                var reference = string.Join(' ', words.Take(k));
                if (k > 1 && reference.StartsWith('#')) continue;
                try
                {
                    var item = Find(reference);
                    var args = rest.Length > reference.Length ? rest[reference.Length..].TrimStart() : "";
                    if (rest.StartsWith(reference)) return (item, args);
                    return (item, string.Join(' ', words.Skip(k)));
                }
                catch (ScreenError) when (k > 1) { }
            }
            return (Find(""), "");
        }

        static string Describe(Item item) => $"#{item.Number} ({item.Type})";

        void Tap(Item target)
        {
            if (target.Flyout != null)
            {
                GoTo((Shell)Application.Current.MainPage, target.Flyout);
                return;
            }
            if (target.Owner != null)
            {
                target.Owner.TapScreenItem(target.FeatureIndex);
                return;
            }
            if (target.Element is VisualElement ve && !ve.IsEnabled) throw new ScreenError($"{Describe(target)} is disabled");
            switch (target.Element)
            {
                case Button button: button.SendClicked(); return;
                case ImageButton imageButton: imageButton.SendClicked(); return;
            }
            var view = TapTarget(target.Element) ?? throw new ScreenError($"{Describe(target)} cannot be tapped");
            view.GestureRecognizers.OfType<TapGestureRecognizer>().First().SendTapped(view);
        }

        void Select(string rest)
        {
            var (target, args) = FindWithArgs(rest);
            if (target.Element is not CollectionView list) throw new ScreenError($"{Describe(target)} is not a CollectionView");
            var source = ItemsOf(list);
            var picked = new List<object>();
            foreach (var word in args.Split(' ', StringSplitOptions.RemoveEmptyEntries))
            {
                if (!int.TryParse(word, out var i) || i < 0 || i >= source.Count)
                    throw new ScreenError($"select needs item numbers from 0 to {source.Count - 1}");
                picked.Add(source[i]);
            }
            if (picked.Count == 0) throw new ScreenError("select needs at least one item number");
            switch (list.SelectionMode)
            {
                case SelectionMode.Single:
                    if (picked.Count > 1) throw new ScreenError($"{Describe(target)} selects one item");
                    list.SelectedItem = picked[0];
                    break;
                case SelectionMode.Multiple:
                    // The listed items replace the whole selection in one assignment, while a tap
                    // on a phone in Multiple mode toggles one item at a time and keeps the others.
                    list.SelectedItems = picked;
                    break;
                default:
                    throw new ScreenError($"{Describe(target)} does not select");
            }
        }

        static void Answer(string answer)
        {
            var request = UserRequest.Current ?? throw new ScreenError("nothing to answer");
            if (request.Kind == "photo")
            {
                if (answer.Length == 0) throw new ScreenError("answer with an image file path or cancel");
                if (!answer.Equals("cancel", StringComparison.OrdinalIgnoreCase) && !File.Exists(answer.Trim('"')))
                    throw new ScreenError($"no file \"{answer}\"");
            }
            else if (request.Buttons.Count > 0)
            {
                answer = request.Buttons.FirstOrDefault(b => b == answer)
                    ?? request.Buttons.FirstOrDefault(b => string.Equals(b, answer, StringComparison.OrdinalIgnoreCase))
                    ?? throw new ScreenError($"answer one of: {string.Join(" | ", request.Buttons)}");
            }
            UserRequest.Reply(answer);
        }

        static void GoTo(Shell shell, ShellContent content)
        {
            var section = (ShellSection)content.Parent;
            var item = (ShellItem)section.Parent;
            section.CurrentItem = content;
            item.CurrentItem = section;
            shell.CurrentItem = item;
        }

        static void Back()
        {
            var main = Application.Current?.MainPage ?? throw new ScreenError("no page");
            var nav = main is Shell shell ? shell.CurrentPage?.Navigation ?? shell.Navigation : main.Navigation;
            // On Android, back on a root page leaves the app; here it is an error and the app
            // keeps running.
            if (nav.NavigationStack.Count <= 1) throw new ScreenError("nothing to go back to");
            nav.PopAsync();
        }
    }
}
