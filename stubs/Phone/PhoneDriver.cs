// The phone (the host's part): starts the replacement API, launches the app as Android would, prints the screen as text
// and carries out what a person does. The console (Program.cs) and the tests both drive the app through this class.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms.StandIn;

namespace Phone
{
    public class PhoneDriver : IDisposable
    {
        readonly UiContext ui = new UiContext();
        TaskCompletionSource<string> pendingPick;

        public static TimeSpan Limit = TimeSpan.FromSeconds(60);

        // Starts the API and the app; dataDir is the app's local data folder (null: the user's own).
        public PhoneDriver(string dataDir = null)
        {
            if (dataDir != null)
            {
                Directory.CreateDirectory(dataDir);
                Environment.SetEnvironmentVariable("XDG_DATA_HOME", dataDir);
            }
            ObrotoApi.ApiHost.Start();
            Host.MainContext = ui;
            Host.Reset();
            Host.PickFile = kind =>
            {
                pendingPick = new TaskCompletionSource<string>();
                return pendingPick.Task;
            };
            // Creates the app as Android does: the application, then the main activity's OnCreate.
            Do(() => Android.StandIn.AndroidHost.Launch(typeof(Obroto.Droid.MainActivity).Assembly));
        }

        public void Dispose()
        {
            ObrotoApi.ApiHost.Stop();
        }

        /// <summary>
        /// Unlike a device, whose UI loop runs all the time, each action is posted and the loop
        /// runs with Limit as its time limit, stopping once it is idle, an alert is open or a photo
        /// pick is waiting. The first queued error is rethrown with its original stack, and any
        /// later ones are dropped.
        /// </summary>
        public string Do(Action action)
        {
            ui.Post(_ => action(), null);
            ui.RunUntilIdle(() => Host.Dialogs.Count > 0 || (pendingPick != null && !pendingPick.Task.IsCompleted), Limit);
            if (ui.Errors.TryDequeue(out var error))
            {
                while (ui.Errors.TryDequeue(out _))
                {
                }
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(error).Throw();
            }
            return Screen();
        }

        public string Command(string line)
        {
            var words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                return Screen();
            }
            var rest = words.Length > 1 ? words[1].Trim() : "";
            switch (words[0].ToLowerInvariant())
            {
                case "type":
                    var t = SplitName(rest);
                    return Type(t.Item1, t.Item2);
                case "tap": return Tap(rest);
                case "pick":
                    var p = SplitName(rest);
                    return Pick(p.Item1, p.Item2);
                case "item":
                    var parts = rest.Split(' ', 2);
                    return Item(int.Parse(parts[0]), parts.Length > 1 ? parts[1] : null);
                case "menu": return Menu(rest);
                case "toolbar": return Toolbar(rest);
                case "answer": return Answer(rest);
                case "draw":
                    var d = SplitName(rest);
                    return Draw(d.Item1, d.Item2);
                case "photo": return Photo(rest);
                case "gps":
                    var g = rest.Split(' ');
                    return Gps(double.Parse(g[0], CultureInfo.InvariantCulture), double.Parse(g[1], CultureInfo.InvariantCulture));
                case "back": return Back();
                case "screen": return Screen();
                default: throw new ArgumentException("unknown command: " + words[0]);
            }
        }

        // NAME may be several words (a placeholder or a shown text): the longest known name at the start wins.
        Tuple<string, string> SplitName(string rest)
        {
            var words = rest.Split(' ');
            for (int n = words.Length; n > 0; n--)
            {
                var name = string.Join(" ", words.Take(n));
                if (Find(name) != null)
                {
                    return Tuple.Create(name, string.Join(" ", words.Skip(n)));
                }
            }
            return Tuple.Create(words[0], string.Join(" ", words.Skip(1)));
        }

        /// <summary>
        /// The whole text is set in one step between Focus and Unfocus, and a SearchBar also has
        /// its search pressed at once. Typing on a device changes the text one key at a time and
        /// leaves the search to the user.
        /// </summary>
        public string Type(string name, string text) => Do(() =>
        {
            var e = (VisualElement)Need(name);
            e.Focus();
            switch (e)
            {
                case Entry entry: entry.Text = text; break;
                case Editor editor: editor.Text = text; break;
                case SearchBar bar: bar.Text = text; bar.OnSearchButtonPressed(); break;
                default: throw new ArgumentException(name + " takes no text");
            }
            e.Unfocus();
        });

        /// <summary>
        /// The element is found by name, not by a touched point. A Button gets its click directly,
        /// and any other element hands the tap to the first TapGestureRecognizer on itself or its
        /// nearest parent that has one. A device instead delivers the touch to whatever lies under
        /// the finger.
        /// </summary>
        public string Tap(string name) => Do(() =>
        {
            var e = Need(name);
            if (e is Button button)
            {
                button.SendClicked();
                return;
            }
            for (var v = e; v != null; v = v.Parent)
            {
                var tap = (v as View)?.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault();
                if (tap != null)
                {
                    tap.SendTapped((View)v);
                    return;
                }
            }
            throw new ArgumentException(name + " can't be tapped");
        });

        public string Pick(string name, string value) => Do(() =>
        {
            var e = Need(name);
            switch (e)
            {
                case Picker picker:
                    var items = PickerItems(picker);
                    var index = items.FindIndex(i => string.Equals(i, value, StringComparison.OrdinalIgnoreCase));
                    if (index < 0)
                    {
                        throw new ArgumentException(value + " is not in " + name + ": " + string.Join(", ", items));
                    }
                    picker.SelectedIndex = index;
                    break;
                case DatePicker date:
                    date.Date = DateTime.Parse(value, CultureInfo.GetCultureInfo("en-US"));
                    break;
                case Telerik.XamarinForms.Input.RadCalendar calendar:
                    calendar.PickDate(DateTime.Parse(value, CultureInfo.GetCultureInfo("en-US")));
                    break;
                case Switch toggle:
                    toggle.IsToggled = value == "on" || value == "true";
                    break;
                default:
                    var prop = e.GetType().GetProperty("Value");
                    if (prop == null)
                    {
                        throw new ArgumentException(name + " takes no value");
                    }
                    prop.SetValue(e, Convert.ChangeType(value, prop.PropertyType, CultureInfo.InvariantCulture));
                    break;
            }
        });

        public string Item(int number, string list = null) => Do(() =>
        {
            var lists = Visible(Top()).Where(e => e is ListView || e.GetType().Name == "RadListView").ToList();
            var target = list == null ? lists.FirstOrDefault(l => Rows(l).Count > 0) : lists.FirstOrDefault(l => NameOf(l) == list) ?? Need(list);
            if (target == null)
            {
                throw new ArgumentException("no list on the screen");
            }
            Row(target, number - 1);
        });

        public string Menu(string title) => Do(() =>
        {
            var master = Pages().OfType<MasterDetailPage>().LastOrDefault()
                ?? throw new ArgumentException("no side menu on the screen");
            var list = Visible(master.Master).OfType<ListView>().First();
            var rows = Rows(list);
            var index = rows.FindIndex(r => r.Contains(title, StringComparison.OrdinalIgnoreCase));
            if (index < 0)
            {
                throw new ArgumentException(title + " is not in the menu: " + string.Join(", ", rows));
            }
            list.NotifyRowTapped(index);
        });

        public string Toolbar(string title) => Do(() =>
        {
            var item = Pages().SelectMany(p => p.ToolbarItems).LastOrDefault(t => string.Equals(t.Text, title, StringComparison.OrdinalIgnoreCase))
                ?? throw new ArgumentException(title + " is not on the toolbar");
            item.Activate();
        });

        public string Answer(string choice) => Do(() =>
        {
            var dialog = Host.Dialogs.FirstOrDefault() ?? throw new ArgumentException("no alert is open");
            var answer = dialog.Choices.FirstOrDefault(c => string.Equals(c, choice, StringComparison.OrdinalIgnoreCase))
                ?? throw new ArgumentException(choice + " is not one of " + string.Join(", ", dialog.Choices));
            dialog.Answer(answer);
        });

        public string Draw(string name, string points) => Do(() =>
        {
            var pad = Need(name);
            var stroke = points.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(p =>
            {
                var xy = p.Split(',');
                return new Point(double.Parse(xy[0], CultureInfo.InvariantCulture), double.Parse(xy[1], CultureInfo.InvariantCulture));
            }).ToList();
            pad.GetType().GetMethod("Draw").Invoke(pad, new object[] { stroke });
        });

        /// <summary>
        /// No gallery is shown: the pending pick is completed with the full path of the given file,
        /// or with null when the path is empty.
        /// </summary>
        public string Photo(string path) => Do(() =>
        {
            if (pendingPick == null || pendingPick.Task.IsCompleted)
            {
                throw new ArgumentException("no photo picker is open");
            }
            pendingPick.SetResult(path.Length == 0 ? null : Path.GetFullPath(path));
        });

        public string Gps(double latitude, double longitude) => Do(() => Plugin.Geolocator.CrossGeolocator.SetPosition(latitude, longitude));

        /// <summary>
        /// The back key first closes the top popup, then a side menu that is shown, and only then
        /// offers the press to the current page. The page is popped when it does not handle the
        /// press and the stack holds more than one page. With one page left nothing happens here,
        /// whereas on a device the activity would close.
        /// </summary>
        public string Back() => Do(() =>
        {
            var popups = Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack;
            if (popups.Count > 0)
            {
                Application.Current.MainPage.Navigation.PopPopupAsync();
                return;
            }
            var master = Pages().OfType<MasterDetailPage>().LastOrDefault();
            if (master != null && master.IsPresented)
            {
                master.IsPresented = false;
                return;
            }
            var nav = Pages().OfType<NavigationPage>().LastOrDefault();
            if (nav != null && !nav.CurrentPage.SendBackButtonPressed() && nav.NavigationStack.Count > 1)
            {
                nav.PopAsync();
            }
        });

        #region The screen

        // The pages shown, outermost first: MainPage, then what each shows.
        List<Page> Pages()
        {
            var pages = new List<Page>();
            for (var page = Application.Current?.MainPage; page != null;)
            {
                pages.Add(page);
                page = page is NavigationPage nav ? nav.CurrentPage
                    : page is MasterDetailPage md ? (md.IsPresented ? md.Master : md.Detail)
                    : null;
            }
            return pages;
        }

        Element Top()
        {
            var popups = Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack;
            return popups.Count > 0 ? popups[popups.Count - 1] : Pages().LastOrDefault();
        }

        static IEnumerable<Element> Visible(Element e)
        {
            if (e == null || (e is VisualElement v && !v.IsVisible))
            {
                yield break;
            }
            yield return e;
            foreach (var child in e.LogicalChildren)
            {
                foreach (var d in Visible(child))
                {
                    yield return d;
                }
            }
        }

        // The x:Name of an element: the page's generated field that holds it.
        string NameOf(Element e)
        {
            foreach (var owner in Pages().Cast<Element>().Concat(Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack))
            {
                foreach (var f in owner.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public))
                {
                    if (typeof(Element).IsAssignableFrom(f.FieldType) && ReferenceEquals(f.GetValue(owner), e))
                    {
                        return f.Name;
                    }
                }
            }
            return null;
        }

        // "NAME#N" is the Nth element called NAME on the screen (e.g. a button in the Nth list row).
        Element Find(string name)
        {
            var all = Visible(Top()).ToList();
            var hash = name.LastIndexOf('#');
            var skip = hash > 0 && int.TryParse(name.Substring(hash + 1), out var nth) && nth > 0 ? nth - 1 : 0;
            name = skip > 0 || name.EndsWith("#1") ? name.Substring(0, hash) : name;
            return all.Where(e => NameOf(e) == name).Skip(skip).FirstOrDefault()
                ?? all.Where(e => e is InputView || e is SearchBar ? Placeholder(e) == name : false).Skip(skip).FirstOrDefault()
                ?? all.Where(e => string.Equals(Text(e)?.Trim(), name.Trim(), StringComparison.OrdinalIgnoreCase)).Skip(skip).FirstOrDefault();
        }

        Element Need(string name) => Find(name) ?? throw new ArgumentException("nothing called " + name + " on the screen");

        static string Placeholder(Element e) => e is Entry en ? en.Placeholder : e is Editor ed ? ed.Placeholder : e is SearchBar s ? s.Placeholder : null;

        static string Text(Element e) => e is Label l ? l.Text : e is Button b ? (b.Text ?? b.Image?.File) : null;

        static List<string> PickerItems(Picker picker)
        {
            if (picker.ItemsSource == null)
            {
                return picker.Items.ToList();
            }
            return picker.ItemsSource.Cast<object>().Select(i => picker.ItemDisplayBinding is Binding b && b.Path != null
                ? Convert.ToString(i.GetType().GetProperty(b.Path)?.GetValue(i)) : Convert.ToString(i)).ToList();
        }

        static IList Cells(Element list) => list is ListView lv ? (IList)lv.TemplatedItems.ToList()
            : (IList)list.GetType().GetProperty("TemplatedItems")?.GetValue(list) ?? new List<object>();

        List<string> Rows(Element list) => Cells(list).Cast<object>().Select(c =>
            string.Join(" | ", (c is ViewCell vc ? Visible(vc.View) : c is Element ce ? Visible(ce) : Enumerable.Empty<Element>())
                .Select(Line).Where(s => !string.IsNullOrWhiteSpace(s)))).ToList();

        static void Row(Element list, int index)
        {
            if (list is ListView lv)
            {
                lv.NotifyRowTapped(index);
                return;
            }
            list.GetType().GetMethod("NotifyRowTapped").Invoke(list, new object[] { index });
        }

        string Line(Element e)
        {
            var name = NameOf(e);
            switch (e)
            {
                case Label l: return l.Text;
                case Entry en: return "[" + (name ?? en.Placeholder) + "] " + en.Placeholder + ": " + (en.IsPassword && !string.IsNullOrEmpty(en.Text) ? new string('*', en.Text.Length) : en.Text);
                case Editor ed: return "[" + (name ?? ed.Placeholder) + "] " + ed.Placeholder + ": " + ed.Text;
                case SearchBar s: return "[" + (name ?? s.Placeholder) + "] " + s.Placeholder + ": " + s.Text;
                case Button b: return "(" + (name ?? Text(b)) + ") " + Text(b);
                case Picker p: return "(" + name + ") " + p.Title + ": " + (p.SelectedIndex >= 0 && p.SelectedIndex < PickerItems(p).Count ? PickerItems(p)[p.SelectedIndex] : "-");
                case DatePicker d: return "(" + name + ") date: " + d.Date.ToString(string.IsNullOrEmpty(d.Format) ? "MM/dd/yyyy" : d.Format, CultureInfo.InvariantCulture);
                case Switch sw: return "(" + name + ") switch: " + (sw.IsToggled ? "on" : "off");
                case WebView w: return (w.Source as HtmlWebViewSource)?.Html ?? (w.Source as UrlWebViewSource)?.Url;
                case SignaturePad.Forms.SignaturePadView pad: return "(" + name + ") signature pad: " + (pad.IsBlank ? "blank" : "signed");
            }
            return null;
        }

        public string Screen()
        {
            var sb = new StringBuilder();
            var pages = Pages();
            var page = pages.LastOrDefault();
            sb.AppendLine("== " + (page?.Title ?? page?.GetType().Name));
            var toolbar = pages.SelectMany(p => p.ToolbarItems).Select(t => t.Text).ToList();
            if (toolbar.Count > 0)
            {
                sb.AppendLine("toolbar: " + string.Join(" · ", toolbar));
            }
            Print(sb, page);
            foreach (var popup in Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack)
            {
                sb.AppendLine("-- popup " + popup.GetType().Name);
                Print(sb, popup);
            }
            foreach (var dialog in Host.Dialogs)
            {
                sb.AppendLine("-- " + dialog.Kind + ": " + dialog.Title + (string.IsNullOrEmpty(dialog.Message) ? "" : " — " + dialog.Message));
                sb.AppendLine("   choices: " + string.Join(" / ", dialog.Choices));
            }
            if (pendingPick != null && !pendingPick.Task.IsCompleted)
            {
                sb.AppendLine("-- photo picker open (photo PATH)");
            }
            foreach (var line in Host.Lines)
            {
                sb.AppendLine("> " + line);
            }
            Host.Lines.Clear();
            return sb.ToString();
        }

        void Print(StringBuilder sb, Element e)
        {
            if (e == null || (e is VisualElement v && !v.IsVisible))
            {
                return;
            }
            if (e is ListView || e.GetType().Name == "RadListView")
            {
                var rows = Rows(e);
                Print(sb, (e as ListView)?.Header as Element);
                sb.AppendLine("list " + (NameOf(e) ?? "") + " (" + rows.Count + ")");
                for (int i = 0; i < rows.Count; i++)
                {
                    sb.AppendLine("  " + (i + 1) + ". " + rows[i]);
                }
                Print(sb, (e as ListView)?.Footer as Element);
                return;
            }
            foreach (var line in new[] { Line(e), Android.StandIn.AndroidHost.Describe(e) })
            {
                if (!string.IsNullOrWhiteSpace(line))
                {
                    sb.AppendLine(line);
                }
            }
            foreach (var child in e.LogicalChildren)
            {
                Print(sb, child);
            }
        }

        #endregion
    }
}
