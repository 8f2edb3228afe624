// The phone stand-in's screen: what the user would see of the app (the visible page, popups on top,
// dialogs, toasts, dialled numbers, mails, opened addresses) as text, and the user's touches and
// typing on it. The text host's commands and the tests use it; it draws nothing.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Acr.UserDialogs;
using Plugin.Messaging;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace VelroMex.Phone
{
    public static class Screen
    {
        static int callsSeen, mailsSeen;

        /// <summary>The page the user sees below any popup (top modal page, else the main page's current page).</summary>
        public static Page Page => HeadlessPlatform.VisiblePage(Application.Current);

        /// <summary>The visible page, then the open popups from bottom to top.</summary>
        public static List<Page> Layers()
        {
            var layers = new List<Page>();
            if (Page != null) layers.Add(Page);
            layers.AddRange(PopupNavigation.Instance.PopupStack);
            return layers;
        }

        // Reading

        /// <summary>
        /// The screen as text: each layer's title, toolbar items and visible views, list rows
        /// numbered; then what happened since the last call (dialogs, toasts, dialled numbers, mails,
        /// opened addresses) and what is still open (loading, a confirm waiting for yes/no).
        /// </summary>
        public static string Render()
        {
            var text = new StringBuilder();
            var layers = Layers();
            for (int i = 0; i < layers.Count; i++)
            {
                var page = layers[i];
                var title = string.IsNullOrEmpty(page.Title) ? "" : ": " + page.Title;
                text.AppendLine((i == 0 ? "== " : "-- popup ") + page.GetType().Name + title + (i == 0 ? " ==" : " --"));
                foreach (var item in page.ToolbarItems)
                    text.AppendLine("[toolbar " + ToolbarText(item) + "]");
                foreach (var line in Lines(page)) text.AppendLine(line);
            }
            foreach (var line in Messages()) text.AppendLine(line);
            return text.ToString();
        }

        static IEnumerable<string> Messages()
        {
            var dialogs = UserDialogs.Instance;
            foreach (var line in dialogs.TakeLog())
                if (!line.StartsWith("[confirm]", StringComparison.Ordinal)) yield return line;
            if (dialogs.IsLoading) yield return "[loading]";
            if (dialogs.ConfirmText != null) yield return "[confirm] " + dialogs.ConfirmText + " -- answer yes or no";

            var calls = CrossMessaging.Current.PhoneDialer.Calls;
            lock (calls)
            {
                if (callsSeen > calls.Count) callsSeen = 0;
                foreach (var number in calls.Skip(callsSeen).ToList()) yield return "[dial] " + number;
                callsSeen = calls.Count;
            }
            var mails = CrossMessaging.Current.EmailMessenger.Sent;
            lock (mails)
            {
                if (mailsSeen > mails.Count) mailsSeen = 0;
                foreach (var mail in mails.Skip(mailsSeen).ToList()) yield return "[mail] " + mail;
                mailsSeen = mails.Count;
            }
            foreach (var uri in HeadlessPlatform.Current?.TakeOpenedUris() ?? new List<string>())
                yield return "[open] " + uri;
        }

        /// <summary>The lines of one page or view: visible texts, fields, buttons, and each list with its rows.</summary>
        static List<string> Lines(Element root)
        {
            var lines = new List<string>();
            Collect(root, lines);
            return lines;
        }

        static void Collect(Element element, List<string> lines)
        {
            if (element is VisualElement visual && !visual.IsVisible) return;
            if (element is ListView list)
            {
                lines.Add("[list " + (NameOf(list) ?? "list") + "]");
                if (list.Header is View header) Collect(header, lines);
                var rows = Rows(list);
                for (int i = 0; i < rows.Count; i++)
                    lines.Add("  " + (i + 1) + ". " + string.Join(" | ", RowLines(rows[i].Cell)));
                if (list.Footer is View footer) Collect(footer, lines);
                return;
            }
            if (element is CarouselView carousel)
            {
                if (CarouselItem(carousel) is View banner) Collect(banner, lines);
                return;
            }
            var text = Describe(element);
            if (!string.IsNullOrWhiteSpace(text)) lines.Add(text);
            foreach (var child in ((IElementController)element).LogicalChildren.ToList())
                if (child is VisualElement) Collect(child, lines);
        }

        static IEnumerable<string> RowLines(Cell cell) => cell switch
        {
            ViewCell viewCell when viewCell.View != null => Lines(viewCell.View),
            TextCell textCell => new[] { textCell.Text, textCell.Detail }.Where(t => !string.IsNullOrWhiteSpace(t)),
            _ => Enumerable.Empty<string>(),
        };

        static string Describe(Element element)
        {
            var name = NameOf(element);
            switch (element)
            {
                case Label label:
                    return (LabelText(label) ?? "").Trim();
                case Button button:
                    return "(button " + (Nonempty(button.Text) ?? name ?? ImageName(button.ImageSource)) + ")";
                case ImageButton imageButton:
                    return "(button " + (name ?? ImageName(imageButton.Source)) + ")";
                case Image image:
                    return TapTarget(image) != null ? "(image " + (name ?? ImageName(image.Source)) + ")" : null;
                case Entry entry:
                    return "[entry " + (name ?? entry.Placeholder ?? BindingPath(entry, Entry.TextProperty)) + "] " + (entry.IsPassword ? new string('*', entry.Text?.Length ?? 0) : entry.Text);
                case Editor editor:
                    return "[entry " + (name ?? editor.Placeholder ?? BindingPath(editor, Editor.TextProperty)) + "] " + editor.Text;
                case Picker picker:
                    return "[picker " + (name ?? picker.Title) + "] " + (picker.SelectedIndex >= 0 && picker.SelectedIndex < picker.Items.Count ? picker.Items[picker.SelectedIndex] : "")
                        + " (" + string.Join(" / ", picker.Items) + ")";
                case DatePicker date:
                    return "[date " + name + "] " + date.Date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
                case TimePicker time:
                    return "[time " + name + "] " + time.Time.ToString(@"hh\:mm", CultureInfo.InvariantCulture);
                case CheckBox check:
                    return "[checkbox " + name + "] " + (check.IsChecked ? "on" : "off");
                case Switch toggle:
                    return "[switch " + name + "] " + (toggle.IsToggled ? "on" : "off");
                case WebView web:
                    return "[web " + (web.Source is UrlWebViewSource url ? url.Url : "html") + "]" + (AudioSource(web) != null ? " (play)" : "");
                default:
                    return null;
            }
        }

        /// <summary>The visible elements under root in reading order, root included; a list's rows only when includeRows.</summary>
        static IEnumerable<Element> Visible(Element root, bool includeRows)
        {
            if (root is VisualElement visual && !visual.IsVisible) yield break;
            yield return root;
            if (root is ListView list)
            {
                var parts = new List<Element>();
                if (list.Header is View header) parts.Add(header);
                if (includeRows) parts.AddRange(Rows(list).Select(r => RowView(r.Cell)).Where(v => v != null));
                if (list.Footer is View footer) parts.Add(footer);
                foreach (var part in parts)
                    foreach (var element in Visible(part, includeRows)) yield return element;
                yield break;
            }
            if (root is CarouselView carousel)
            {
                if (CarouselItem(carousel) is View banner)
                    foreach (var element in Visible(banner, includeRows)) yield return element;
                yield break;
            }
            foreach (var child in ((IElementController)root).LogicalChildren.ToList())
                if (child is VisualElement)
                    foreach (var element in Visible(child, includeRows)) yield return element;
        }

        /// <summary>A list's rows (all groups in order when grouped): the cell, its group (-1 when not grouped) and its index.</summary>
        public static List<(Cell Cell, int Group, int Index)> Rows(ListView list)
        {
            var rows = new List<(Cell, int, int)>();
            var items = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
            if (!list.IsGroupingEnabled)
            {
                for (int i = 0; i < items.Count; i++) rows.Add((items[i], -1, i));
                return rows;
            }
            for (int g = 0; g < items.Count; g++)
            {
                var group = items.GetGroup(g);
                for (int i = 0; i < group.Count; i++) rows.Add((group[i], g, i));
            }
            return rows;
        }

        static Element RowView(Cell cell) => cell is ViewCell viewCell ? viewCell.View : cell;

        static readonly System.Runtime.CompilerServices.ConditionalWeakTable<CarouselView, Dictionary<object, View>> carouselViews =
            new System.Runtime.CompilerServices.ConditionalWeakTable<CarouselView, Dictionary<object, View>>();

        /// <summary>
        /// The view a carousel shows: its item at Position, built from its ItemTemplate once per item
        /// (bound to the item, the carousel as its parent), as a renderer would; null when there is none.
        /// </summary>
        static View CarouselItem(CarouselView carousel)
        {
            var items = carousel.ItemsSource?.Cast<object>().ToList();
            if (items == null || carousel.ItemTemplate == null || carousel.Position < 0 || carousel.Position >= items.Count) return null;
            var item = items[carousel.Position];
            var views = carouselViews.GetOrCreateValue(carousel);
            if (!views.TryGetValue(item, out var view))
            {
                var template = carousel.ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(item, carousel) : carousel.ItemTemplate;
                view = template.CreateContent() as View;
                if (view == null) return null;
                view.BindingContext = item;
                view.Parent = carousel;
                views[item] = view;
            }
            return view;
        }

        /// <summary>The address of the audio a web view's page plays (its &lt;source src&gt;), or null.</summary>
        static string AudioSource(WebView web)
        {
            var html = (web.Source as HtmlWebViewSource)?.Html;
            if (html == null || html.IndexOf("<audio", StringComparison.OrdinalIgnoreCase) < 0) return null;
            var match = System.Text.RegularExpressions.Regex.Match(html, "src=['\"]([^'\"]+)['\"]");
            return match.Success ? match.Groups[1].Value : null;
        }

        static string LabelText(Label label) => label.FormattedText != null ? label.FormattedText.ToString() : label.Text;
        static string ToolbarText(ToolbarItem item) => Nonempty(item.Text) ?? NameOf(item) ?? ImageName(item.IconImageSource);
        static string Nonempty(string text) => string.IsNullOrWhiteSpace(text) ? null : text.Trim();
        static string ImageName(ImageSource source) => source is FileImageSource file ? file.File : source is UriImageSource uri ? uri.Uri?.ToString() : null;

        /// <summary>The x:Name of an element: its StyleId, else the name it is registered under in a name scope above it.</summary>
        public static string NameOf(Element element)
        {
            if (!string.IsNullOrEmpty(element.StyleId)) return element.StyleId;
            for (Element scopeOwner = element; scopeOwner != null; scopeOwner = scopeOwner.Parent)
                if (NameScope.GetNameScope(scopeOwner) is NameScope scope)
                {
                    var names = typeof(NameScope).GetField("_names", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)?.GetValue(scope) as Dictionary<string, object>;
                    var found = names?.FirstOrDefault(pair => ReferenceEquals(pair.Value, element)).Key;
                    if (found != null) return found;
                }
            return null;
        }

        /// <summary>The path of the binding that sets property on element (the view model's property name), or null.</summary>
        static string BindingPath(BindableObject element, BindableProperty property)
        {
            var context = typeof(BindableObject).GetMethod("GetContext", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)?.Invoke(element, new object[] { property });
            return (context?.GetType().GetField("Binding")?.GetValue(context) as Binding)?.Path;
        }

        // Touching and typing

        static bool Matches(string candidate, string wanted) =>
            candidate != null && string.Equals(candidate.Trim(), wanted.Trim(), StringComparison.OrdinalIgnoreCase);

        static bool HasText(Element element, string text) => element switch
        {
            Label label => Matches(LabelText(label), text) || Matches(NameOf(label), text),
            Button button => Matches(button.Text, text) || Matches(NameOf(button), text) || Matches(ImageName(button.ImageSource), text),
            ImageButton imageButton => Matches(NameOf(imageButton), text) || Matches(ImageName(imageButton.Source), text),
            Image image => Matches(NameOf(image), text) || Matches(ImageName(image.Source), text),
            WebView web => Matches(NameOf(web), text) || AudioSource(web) != null && Matches("play", text),
            _ => Matches(NameOf(element), text),
        };

        /// <summary>The element that takes a touch on element: it or its nearest ancestor with a button, a tap gesture or a check box.</summary>
        static Element TapTarget(Element element)
        {
            for (var e = element; e != null && !(e is Page) && !(e is Cell); e = e.Parent)
                if (e is Button || e is ImageButton || e is CheckBox || e is WebView web && AudioSource(web) != null
                    || e is View view && view.GestureRecognizers.OfType<TapGestureRecognizer>().Any())
                    return e;
            return null;
        }

        static void Touch(Element target)
        {
            switch (target)
            {
                case Button button: button.SendClicked(); break;
                case ImageButton imageButton: ((IButtonController)imageButton).SendClicked(); break;
                case CheckBox check: check.IsChecked = !check.IsChecked; break;
                // The web page's audio player: the phone plays the address it names.
                case WebView web: Device.OpenUri(new Uri(AudioSource(web))); break;
                case View view:
                    foreach (var tap in view.GestureRecognizers.OfType<TapGestureRecognizer>().ToList()) tap.SendTapped(view);
                    break;
            }
        }

        /// <summary>
        /// Taps the button, toolbar item or tappable view whose text (or x:Name, or image file) is
        /// text, on the topmost layer that has one (list rows excepted: see Row). Returns a message
        /// when nothing was tapped, else null.
        /// </summary>
        public static string Tap(string text)
        {
            string notTappable = null;
            foreach (var page in Enumerable.Reverse(Layers()))
            {
                var item = page.ToolbarItems.FirstOrDefault(t => Matches(ToolbarText(t), text) || Matches(NameOf(t), text));
                if (item != null)
                {
                    if (!item.IsEnabled) return text + " is disabled";
                    ((IMenuItemController)item).Activate();
                    return null;
                }
                foreach (var element in Visible(page, includeRows: false))
                {
                    if (!HasText(element, text)) continue;
                    var target = TapTarget(element);
                    // A plain text of the same words (a title) does not hide the button further on.
                    if (target == null) { notTappable = text + " is not tappable"; continue; }
                    if (target is VisualElement visual && !visual.IsEnabled) return text + " is disabled";
                    Touch(target);
                    return null;
                }
                if (notTappable != null) return notTappable;
            }
            return "nothing called " + text;
        }

        /// <summary>
        /// Sets the text of an Entry/Editor, the item of a Picker, the date (yyyy-MM-dd) of a
        /// DatePicker or the time (HH:mm) of a TimePicker named field (x:Name or placeholder, for an
        /// Entry/Editor also the property its text is bound to; else the text of the label above it). Returns a message when nothing was set,
        /// else null.
        /// </summary>
        public static string Type(string field, string value)
        {
            foreach (var page in Enumerable.Reverse(Layers()))
                foreach (var element in Visible(page, includeRows: true))
                {
                    switch (element)
                    {
                        case Entry entry when Matches(NameOf(entry), field) || Matches(entry.Placeholder, field) || Matches(BindingPath(entry, Entry.TextProperty), field):
                            entry.Text = value;
                            return null;
                        case Editor editor when Matches(NameOf(editor), field) || Matches(editor.Placeholder, field) || Matches(BindingPath(editor, Editor.TextProperty), field):
                            editor.Text = value;
                            return null;
                        case Picker picker when Matches(NameOf(picker), field) || Matches(picker.Title, field):
                            var index = picker.Items.ToList().FindIndex(i => Matches(i, value));
                            if (index < 0) return field + " has no item " + value;
                            picker.SelectedIndex = index;
                            return null;
                        case DatePicker date when Matches(NameOf(date), field):
                            if (!DateTime.TryParseExact(value.Trim(), "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var day))
                                return "a date is written yyyy-MM-dd";
                            date.Date = day;
                            return null;
                        case TimePicker time when Matches(NameOf(time), field):
                            if (!TimeSpan.TryParseExact(value.Trim(), @"h\:mm", CultureInfo.InvariantCulture, out var clock))
                                return "a time is written HH:mm";
                            time.Time = clock;
                            return null;
                    }
                }
            // No field has that name or placeholder: the Entry/Editor next after the label that reads field.
            foreach (var page in Enumerable.Reverse(Layers()))
            {
                string caption = null;
                foreach (var element in Visible(page, includeRows: true))
                {
                    if (element is Label label) caption = LabelText(label);
                    else if ((element is Entry || element is Editor) && Matches(caption, field))
                    {
                        if (element is Entry entry) entry.Text = value;
                        else ((Editor)element).Text = value;
                        return null;
                    }
                }
            }
            return "no field called " + field;
        }

        /// <summary>
        /// Taps row n (from 1) of the list named list (null: the only list on the topmost layer
        /// that has lists), or, when text is given, the tappable view with that text inside the row.
        /// Returns a message when nothing was tapped, else null.
        /// </summary>
        public static string Row(string list, int n, string text = null)
        {
            var problem = FindList(list, out var found);
            if (problem != null) return problem;
            var rows = Rows(found);
            if (n < 1 || n > rows.Count) return "the list has " + rows.Count + " rows";
            var (cell, group, index) = rows[n - 1];
            if (string.IsNullOrWhiteSpace(text))
            {
                if (group < 0) found.NotifyRowTapped(index, cell);
                else found.NotifyRowTapped(group, index, cell);
                return null;
            }
            foreach (var element in Visible(RowView(cell), includeRows: true))
            {
                if (!HasText(element, text)) continue;
                var target = TapTarget(element);
                if (target == null) return text + " is not tappable";
                Touch(target);
                return null;
            }
            return "row " + n + " has nothing called " + text;
        }

        /// <summary>
        /// Scrolls the list named list (null: the only list on the topmost layer that has lists) to
        /// its end: its last row comes into view, as a phone shows it. Returns a message when there
        /// is no such list, else null.
        /// </summary>
        public static string Scroll(string list)
        {
            var problem = FindList(list, out var found);
            if (problem != null) return problem;
            var rows = Rows(found);
            if (rows.Count > 0) found.SendCellAppearing(rows[rows.Count - 1].Cell);
            return null;
        }

        /// <summary>The list named list (null: the only one) on the topmost layer that has it; returns a message when there is none, else null.</summary>
        static string FindList(string list, out ListView found)
        {
            found = null;
            foreach (var page in Enumerable.Reverse(Layers()))
            {
                var lists = Visible(page, includeRows: false).OfType<ListView>().ToList();
                if (list != null) found = lists.FirstOrDefault(l => Matches(NameOf(l), list));
                else if (lists.Count > 1) return "this page has " + lists.Count + " lists: name one";
                else found = lists.FirstOrDefault();
                if (found != null) return null;
            }
            return list == null ? "no list on this page" : "no list called " + list;
        }

        /// <summary>Presses the phone's back button: the top popup, else the top modal page, else the main page.</summary>
        public static void Back()
        {
            var popups = PopupNavigation.Instance.PopupStack;
            if (popups.Count > 0)
            {
                if (!popups[popups.Count - 1].SendBackButtonPressed()) PopupNavigation.Instance.PopAsync();
                return;
            }
            var main = Application.Current?.MainPage;
            if (main == null) return;
            var modal = main.Navigation.ModalStack.LastOrDefault();
            if (modal != null)
            {
                if (!modal.SendBackButtonPressed()) main.Navigation.PopModalAsync();
                return;
            }
            main.SendBackButtonPressed();
        }
    }
}
