// Stand-in for the platform side of Xamarin.Forms: the hooks through which the phone (the host) shows pages, answers dialogs and reads the log.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Xamarin.Forms.StandIn
{
    public static class Host
    {
        static Page lastShown;

        // Set by the phone; Device.BeginInvokeOnMainThread and StartTimer post their callbacks here (run inline when null).
        public static SynchronizationContext MainContext { get; set; }

        // Open alerts / action sheets, oldest first.
        public static List<HostDialog> Dialogs { get; } = new List<HostDialog>();

        // "loading: X", "toast: X", "opened: URI" ... (the phone prints and clears them).
        public static List<string> Lines { get; } = new List<string>();

        public static void Log(string line)
        {
            lock (Lines)
                Lines.Add(line);
        }

        public static string Platform = "Android";

        // Plugins' media picker awaits the phone's `photo PATH`.
        public static Func<string, Task<string>> PickFile;

        // Raised whenever a page becomes the shown page (Host.CurrentPage).
        public static event Action<Page> PageShown;

        // The innermost shown page: MainPage, then NavigationPage.CurrentPage / MasterDetailPage.Detail ...
        public static Page CurrentPage
        {
            get
            {
                var app = Application.Current;
                var page = app?.MainPage;
                while (true)
                {
                    if (page is NavigationPage np && np.CurrentPage != null)
                        page = np.CurrentPage;
                    else if (page is MasterDetailPage md && md.Detail != null)
                        page = md.Detail;
                    else
                        return page;
                }
            }
        }

        internal static void NotifyShown()
        {
            var page = CurrentPage;
            if (page != null && page != lastShown)
            {
                lastShown = page;
                PageShown?.Invoke(page);
            }
        }

        // Forgets all state between runs (tests).
        public static void Reset()
        {
            Dialogs.Clear();
            lock (Lines)
                Lines.Clear();
            lastShown = null;
            Application.Current = null;
        }
    }

    public class HostDialog
    {
        public string Kind;             // "alert" or "sheet"
        public string Title, Message;
        public List<string> Choices;    // alert: [accept, cancel] or [cancel]; sheet: [destruction?] + buttons + [cancel]
        internal string Accept;
        internal TaskCompletionSource<bool> AlertResult;
        internal TaskCompletionSource<string> SheetResult;

        // Completes the awaiting DisplayAlert (accept -> true) / DisplayActionSheet (returns the choice); removes it from Dialogs.
        public void Answer(string choice)
        {
            lock (Host.Dialogs)
                Host.Dialogs.Remove(this);
            var match = Choices.FirstOrDefault(c => string.Equals(c, choice, StringComparison.OrdinalIgnoreCase)) ?? choice;
            AlertResult?.TrySetResult(Accept != null && string.Equals(match, Accept, StringComparison.OrdinalIgnoreCase));
            SheetResult?.TrySetResult(match);
        }

        public override string ToString() => $"{Kind}: {Title} / {Message} [{string.Join(", ", Choices)}]";
    }
}
