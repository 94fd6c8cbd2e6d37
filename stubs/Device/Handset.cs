// Stand-in for an Android phone: the main-thread loop, the screen shown as text, the finger, and what the user types.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android;
using Android.App;
using BradaLio.Helpers;
using Plugin.Fingerprint;
using Plugin.Settings;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Maps;
using Xamarin.Forms.Platform.Android;
using Switch = Xamarin.Forms.Switch;

namespace AndroidDevice
{
    public class Handset : SynchronizationContext
    {
        static int requests;
        readonly BlockingCollection<(Action action, bool work)> queue = new BlockingCollection<(Action, bool)>();
        readonly Queue<(string prompt, TaskCompletionSource<string> answer)> questions = new Queue<(string, TaskCompletionSource<string>)>();
        readonly Dictionary<(Element, object, DataTemplate), Element> items = new Dictionary<(Element, object, DataTemplate), Element>();
        readonly HashSet<object> seen = new HashSet<object>();
        readonly StringBuilder output = new StringBuilder();
        readonly TextWriter echo;
        readonly bool echoCommands;
        List<(Element element, string key)> shown = new List<(Element, string)>(), nodes;
        Dictionary<Element, string> names = new Dictionary<Element, string>();
        Thread thread;
        Timer ticker;
        Page page;
        string failure;
        int operations, mark;
        volatile bool busy;
        bool prompted, stopped;
        DateTime lastWork = DateTime.Now;
        static DateTime lastResponse;

        static Handset()
        {
            DiagnosticListener.AllListeners.Subscribe(new Watch<DiagnosticListener>(l =>
            {
                if (l.Name == "HttpHandlerDiagnosticListener")
                    l.Subscribe(new Watch<KeyValuePair<string, object>>(e =>
                    {
                        if (e.Key == "System.Net.Http.Request")
                            Interlocked.Increment(ref requests);
                        else if (e.Key == "System.Net.Http.Response")
                        {
                            lastResponse = DateTime.Now;
                            Interlocked.Decrement(ref requests);
                        }
                    }));
            }));
        }

        public Handset(TextWriter echo = null, bool echoCommands = true)
        {
            this.echo = echo;
            this.echoCommands = echoCommands;
        }

        public string Screen { get; private set; }

        public string Output { get { lock (output) return output.ToString(); } }

        bool Asking { get { lock (questions) return questions.Count > 0; } }

        /// <summary>
        /// The base SynchronizationContext hands callbacks to the thread pool. Here they go onto
        /// the single main-thread queue and run one at a time, in the order they were posted.
        /// </summary>
        public override void Post(SendOrPostCallback d, object state) => Enqueue(() => d(state), true);

        /// <summary>
        /// The base class runs the callback on the caller's thread. Here it always runs on the main
        /// thread: inline when already there, which avoids waiting on itself, and otherwise queued
        /// while the caller blocks until it has finished.
        /// </summary>
        public override void Send(SendOrPostCallback d, object state)
        {
            if (Thread.CurrentThread == thread)
                d(state);
            else
            {
                using var done = new ManualResetEventSlim();
                Enqueue(() => { try { d(state); } finally { done.Set(); } }, true);
                done.Wait();
            }
        }

        /// <summary>
        /// The base class returns a new context. Returning this instance keeps every captured copy
        /// on the same queue and the same operation counter.
        /// </summary>
        public override SynchronizationContext CreateCopy() => this;
        /// <summary>
        /// The base methods do nothing. Here they count outstanding async operations, and WaitIdle
        /// and Refresh read that count to judge whether the app is still working.
        /// </summary>
        public override void OperationStarted() => Interlocked.Increment(ref operations);
        public override void OperationCompleted() => Interlocked.Decrement(ref operations);

        void Enqueue(Action action, bool work)
        {
            if (work)
                lastWork = DateTime.Now;
            try { queue.Add((action, work)); }
            catch (InvalidOperationException) { }
        }

        public void Start(string apiUrl, string settingsFile = null)
        {
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.DefaultThreadCurrentUICulture = CultureInfo.InvariantCulture;
            CultureInfo.CurrentCulture = CultureInfo.CurrentUICulture = CultureInfo.InvariantCulture;
            if (settingsFile != null)
            {
                CrossSettings.FilePath = settingsFile;
                SecureStorage.FilePath = settingsFile + ".secure";
            }
            if (apiUrl != null)
                Settings.BaseApiAddress = apiUrl;
            // Unlike a phone's sensor, the scan result is the answer typed at the prompt: y, yes
            // or ya counts as a matching finger, and anything else fails.
            CrossFingerprint.Scan = async c => Yes(await Ask($"FINGERPRINT {c.Title}: {c.Reason}\n  finger? (y/n)"), null);
            Browser.Opened += OnBrowser;
            Forms.Alert += OnAlert;
            Forms.ActionSheet += OnActionSheet;
            Phone.ActivityLauncher = intent => Enqueue(() => Phone.Launch(intent), true);
            lock (Phone.Lock)
                seen.UnionWith(Phone.StartedActivities.Concat<object>(Phone.Notifications.Select(n => n.Value)));
            thread = new Thread(Run) { IsBackground = true, Name = "main" };
            thread.Start();
            StartAppProcess();
            Enqueue(() => Phone.LaunchMain(), true);
            ticker = new Timer(_ => Enqueue(() => { }, false), null, 200, 200);
            WaitIdle();
        }

        // A new process for the app: its own code's static fields start again from their initial values.
        static void StartAppProcess()
        {
            foreach (var t in new[] { typeof(Settings).Assembly, Assembly.Load("BradaLio.Android") }.SelectMany(a => a.GetTypes()).Where(t => !t.ContainsGenericParameters))
            {
                // Unlike a fresh process, only these two assemblies are reset and open generic
                // types are skipped. Readonly and const static fields are not cleared first, and
                // each static constructor runs again at once rather than on first use.
                foreach (var f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(f => !f.IsLiteral && !f.IsInitOnly))
                    f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
                t.TypeInitializer?.Invoke(null, null);
            }
        }

        public void Stop()
        {
            Enqueue(() => { Phone.Activities.ToList().ForEach(a => a.Finish()); stopped = true; }, true);
            WaitIdle();
            ticker.Dispose();
            Browser.Opened -= OnBrowser;
            Forms.Alert -= OnAlert;
            Forms.ActionSheet -= OnActionSheet;
        }

        public string Do(string line)
        {
            int start;
            lock (output)
            {
                start = mark = output.Length;
                if (echoCommands)
                    Print("> " + line);
            }
            Enqueue(() => Execute(line.Trim()), true);
            WaitIdle();
            lock (output)
                return output.ToString(start, output.Length - start);
        }

        public bool WaitFor(string text, int seconds = 20)
        {
            for (var end = DateTime.Now.AddSeconds(seconds); DateTime.Now < end; Thread.Sleep(50))
                lock (output)
                    if (output.ToString(mark, output.Length - mark).Contains(text))
                        return true;
            return false;
        }

        public void WaitIdle(int seconds = 20)
        {
            for (var end = DateTime.Now.AddSeconds(seconds); DateTime.Now < end; Thread.Sleep(50))
            {
                var quiet = DateTime.Now - lastWork;
                if (!busy && queue.Count == 0 && quiet.TotalMilliseconds > 300 && (DateTime.Now - lastResponse).TotalMilliseconds > 800 && (operations <= 0 && requests <= 0 || Asking || quiet.TotalSeconds > 3))
                    return;
            }
        }

        void Run()
        {
            SetSynchronizationContext(this);
            foreach (var (action, work) in queue.GetConsumingEnumerable())
            {
                busy = true;
                try { action(); }
                catch (Exception e) { Print("!! " + string.Join("\n", e.GetBaseException().ToString().Split('\n').Take(4))); }
                if (work)
                    lastWork = DateTime.Now;
                if (queue.Count == 0 && !stopped)
                    try { Refresh(); }
                    catch (Exception e) when (e.ToString() != failure) { Print("!! " + (failure = e.ToString())); }
                    catch (Exception) { }
                busy = false;
            }
        }

        void Print(string text)
        {
            lock (output)
            {
                output.Append(text).Append('\n');
                echo?.WriteLine(text);
                echo?.Flush();
            }
        }

        Task<string> Ask(string prompt)
        {
            var answer = new TaskCompletionSource<string>(TaskCreationOptions.RunContinuationsAsynchronously);
            lock (questions)
                questions.Enqueue((prompt, answer));
            return answer.Task;
        }

        static bool Yes(string answer, string accept) =>
            new[] { "y", "yes", "ya", accept?.ToLowerInvariant() }.Contains(answer.Trim().ToLowerInvariant());

        void OnBrowser(string url) => Print("(browser opens " + url + ")");

        void OnAlert(Page from, AlertArguments a)
        {
            var buttons = a.Accept == null ? $"[{a.Cancel}]" : $"[{a.Accept}] / [{a.Cancel}]  (y/n)";
            Ask($"ALERT {a.Title}: {a.Message}\n  {buttons}").ContinueWith(t => a.SetResult(a.Accept != null && Yes(t.Result, a.Accept)));
        }

        void OnActionSheet(Page from, ActionSheetArguments a)
        {
            var buttons = new[] { a.Destruction }.Concat(a.Buttons ?? new string[0]).Concat(new[] { a.Cancel }).Where(b => b != null).ToList();
            Ask($"CHOOSE {a.Title}\n" + string.Join("\n", buttons.Select((b, i) => $"  {i + 1}. {b}"))).ContinueWith(t =>
                a.SetResult(int.TryParse(t.Result, out int i) && i >= 1 && i <= buttons.Count ? buttons[i - 1]
                    : buttons.FirstOrDefault(b => string.Equals(b, t.Result.Trim(), StringComparison.OrdinalIgnoreCase)) ?? a.Cancel));
        }

        void Refresh()
        {
            var current = (Phone.Foreground as FormsAppCompatActivity)?.Present();
            var quiet = DateTime.Now - lastWork;
            if (current == page && (operations > 0 || requests > 0) && !Asking && quiet.TotalSeconds < 1.5)
                return;
            lock (Phone.Lock)
                foreach (var o in Phone.StartedActivities.Where(i => i.Component == null).Concat<object>(Phone.Notifications.Select(n => n.Value)).ToList())
                    if (seen.Add(o))
                        Print(o is Notification n ? $"(notification {Phone.Notifications.First(p => p.Value == n).Key}: {n})" : $"(Android starts {o})");
            if (current != page)
                items.Clear();
            page = current;
            var text = current == null ? "(the app is closed)" : Render(current);
            if (text != Screen)
            {
                Screen = text;
                Print(text);
            }
            lock (questions)
                if (questions.Count > 0 && !prompted)
                {
                    prompted = true;
                    Print(questions.Peek().prompt);
                }
        }

        void Execute(string line)
        {
            lock (questions)
                if (questions.Count > 0)
                {
                    prompted = false;
                    questions.Dequeue().answer.SetResult(line);
                    return;
                }
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            string arg = line.Contains(' ') ? line.Substring(line.IndexOf(' ') + 1).Trim() : "";
            switch (words.FirstOrDefault())
            {
                case null:
                    break;
                case "tap":
                    Tap(arg);
                    break;
                case "type" when words.Length >= 2:
                    if (Find<Entry>(words[1]) is Entry entry)
                        entry.Text = arg.Substring(words[1].Length).Trim();
                    break;
                case "enter":
                    Find<Entry>(arg)?.SendCompleted();
                    break;
                case "toggle":
                    if (Find<Switch>(arg) is Switch sw)
                        sw.IsToggled = !sw.IsToggled;
                    break;
                case "pick" when words.Length == 3:
                    Pick(words[1], words[2]);
                    break;
                case "back":
                    Phone.Foreground?.OnBackPressed();
                    break;
                case "fingerprint" when words.Length == 2:
                    CrossFingerprint.IsEnrolled = words[1] == "on";
                    Print($"(fingerprint {(CrossFingerprint.IsEnrolled ? "enrolled" : "none")})");
                    break;
                case "gps" when words.Length == 2 && words[1] == "off":
                    Phone.GpsEnabled = Geolocation.IsEnabled = false;
                    Print("(GPS off)");
                    break;
                case "gps" when words.Length >= 3:
                    Phone.GpsEnabled = Geolocation.IsEnabled = true;
                    Geolocation.DeviceLocation = new Location(double.Parse(words[1], CultureInfo.InvariantCulture), double.Parse(words[2], CultureInfo.InvariantCulture))
                    {
                        IsFromMockProvider = words.Length > 3 && words[3] == "mock"
                    };
                    Print($"(GPS at {Geolocation.DeviceLocation.Latitude}, {Geolocation.DeviceLocation.Longitude}{(Geolocation.DeviceLocation.IsFromMockProvider ? ", mock" : "")})");
                    break;
                case "alarms":
                    // Unlike a phone, alarms fire only when this command runs. It lists every
                    // pending alarm, then fires those due at the current clock and prints how many
                    // fired.
                    lock (Phone.Lock)
                        Phone.Alarms.ForEach(a => Print("(alarm " + a + ")"));
                    Print($"({Phone.FireDueAlarms(DateTimeOffset.Now.ToUnixTimeMilliseconds())} due alarms fired)");
                    break;
                case "reboot":
                    StartAppProcess();
                    Phone.Reboot();
                    break;
                case "notifications":
                    lock (Phone.Lock)
                        Phone.Notifications.ForEach(n => Print($"(notification {n.Key}: {n.Value})"));
                    break;
                case "open-notification" when int.TryParse(arg, out int id):
                    if (!Phone.TapNotification(id))
                        Print("?? no notification " + id);
                    break;
                default:
                    Print("?? commands: tap TEXT|NAME, type NAME TEXT, enter NAME, toggle NAME, pick NAME MM/YYYY, back, gps LAT LON [mock], gps off, fingerprint on|off, alarms, reboot, notifications, open-notification N, quit");
                    break;
            }
        }

        T Find<T>(string key) where T : Element
        {
            var found = shown.Where(n => n.element is T).ToList();
            var hit = found.FirstOrDefault(n => Same(names.GetValueOrDefault(n.element), key)).element
                ?? found.FirstOrDefault(n => Same(n.key, key)).element
                ?? found.FirstOrDefault(n => n.key != null && n.key.Contains(key, StringComparison.OrdinalIgnoreCase)).element;
            if (hit == null)
                Print($"?? no {typeof(T).Name.ToLowerInvariant()} '{key}' on the screen");
            return (T)hit;
        }

        static bool Same(string a, string b) => string.Equals(a, b, StringComparison.OrdinalIgnoreCase);

        void Tap(string key)
        {
            var hit = Find<Element>(key);
            if (hit is ShellSection { Parent: ShellItem item } section)
            {
                item.CurrentItem = section;
                Shell.Current.CurrentItem = item;
                return;
            }
            if (hit is Button button)
            {
                if (button.IsEnabled)
                    button.SendClicked();
                return;
            }
            for (var e = hit; e != null; e = e.Parent)
                if (e is View v && v.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault() is TapGestureRecognizer tap)
                {
                    tap.SendTapped(v);
                    return;
                }
            if (hit != null)
                Print($"?? '{key}' does nothing when tapped");
        }

        void Pick(string key, string monthYear)
        {
            if (Find<Picker>(key) is Picker picker && DateTime.TryParseExact(monthYear, "M/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out var month))
            {
                var item = picker.ItemsSource?.Cast<object>().FirstOrDefault(i => i?.ToString() == month.ToString("MM/yyyy", CultureInfo.InvariantCulture));
                if (item == null)
                    Print($"?? {key} has no {monthYear}");
                else
                    picker.SelectedItem = item;
            }
        }

        string Render(Page current)
        {
            nodes = new List<(Element, string)>();
            names = new Dictionary<Element, string>();
            for (var t = current.GetType(); t.Assembly != typeof(Page).Assembly; t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (f.GetValue(current) is Element e && !(e is Page))
                        names[e] = f.Name;
            var lines = new List<string> { $"== {current.GetType().Name}{(string.IsNullOrEmpty(current.Title) ? "" : ": " + current.Title)} ==" };
            lines.AddRange(Walk(current));
            if (current.Parent is ShellContent { Parent: ShellSection { Title.Length: > 0 } } && Shell.Current is Shell shell)
            {
                var menu = shell.Items.SelectMany(i => i.Items).Where(s => !string.IsNullOrEmpty(s.Title)).ToList();
                nodes.AddRange(menu.Select(s => ((Element)s, s.Title)));
                lines.Add("menu: " + string.Join(" | ", menu.Select(s => s.Title)));
            }
            shown = nodes;
            return string.Join("\n", lines);
        }

        List<string> Walk(Element e)
        {
            var lines = new List<string>();
            if (e == null || e is VisualElement ve && !ve.IsVisible)
                return lines;
            string name = names.GetValueOrDefault(e);
            void Show(string text, string key)
            {
                nodes.Add((e, key));
                lines.Add(text);
            }
            switch (e)
            {
                case Button b:
                    Show($"[ {b.Text} ]", b.Text);
                    break;
                case Entry en:
                    Show($"{name ?? en.Placeholder}: [{(en.IsPassword ? new string('*', en.Text?.Length ?? 0) : en.Text)}]", en.Placeholder);
                    break;
                case Switch sw:
                    Show($"{name}: ({(sw.IsToggled ? "on" : "off")})", name);
                    break;
                case Label l:
                    var text = l.FormattedText != null ? string.Concat(l.FormattedText.Spans.Select(s => s.Text)) : l.Text;
                    if (!string.IsNullOrWhiteSpace(text))
                        Show(text, text);
                    break;
                case Image i:
                    var source = i.Source is FileImageSource f ? f.File : i.Source is UriImageSource u ? u.Uri?.ToString() : i.Source?.GetType().Name;
                    Show($"<image {source}>", source);
                    break;
                case WebView w:
                    Show($"<web {(w.Source as UrlWebViewSource)?.Url}>", name);
                    break;
                case Map m:
                    Show($"<map {m.MapType}{(m.VisibleRegion == null ? "" : $" at {m.VisibleRegion.Center.Latitude}, {m.VisibleRegion.Center.Longitude}")}>", name);
                    lines.AddRange(m.Pins.Select(pin => $"  pin {pin.Label} ({pin.Position.Latitude}, {pin.Position.Longitude})"));
                    lines.AddRange(m.MapElements.OfType<Polygon>().Select(pg => $"  polygon of {pg.Geopath.Count} points"));
                    break;
                case Picker p:
                    Show($"{name ?? p.Title}: <{p.SelectedItem}>", name ?? p.Title);
                    break;
                case ActivityIndicator a:
                    if (a.IsRunning)
                        Show("(loading...)", name);
                    break;
                case ListView lv:
                    lines.AddRange(Items(lv, lv.ItemsSource, lv.ItemTemplate, lv.IsGroupingEnabled ? lv.GroupHeaderTemplate : null));
                    break;
                case ItemsView iv:
                    if (iv is StructuredItemsView { Header: View header })
                    {
                        header.Parent ??= iv;
                        lines.AddRange(Walk(header));
                    }
                    lines.AddRange(Items(iv, iv.ItemsSource, iv.ItemTemplate, (iv as GroupableItemsView)?.IsGrouped == true ? ((GroupableItemsView)iv).GroupHeaderTemplate : null));
                    break;
                case ContentPage cp:
                    lines.AddRange(Walk(cp.Content));
                    break;
                case ContentView cv:
                    lines.AddRange(Walk(cv.Content));
                    break;
                case ScrollView sv:
                    lines.AddRange(Walk(sv.Content));
                    break;
                case Grid g:
                    foreach (var row in g.Children.GroupBy(Grid.GetRow).OrderBy(r => r.Key))
                    {
                        var parts = row.OrderBy(Grid.GetColumn).Select(Walk).ToList();
                        if (parts.All(p => p.Count <= 1))
                        {
                            if (parts.Any(p => p.Count > 0))
                                lines.Add(string.Join("  ", parts.SelectMany(p => p)));
                        }
                        else
                            lines.AddRange(parts.SelectMany(p => p));
                    }
                    break;
                case Layout<View> layout:
                    foreach (var child in layout.Children)
                        lines.AddRange(Walk(child));
                    break;
            }
            return lines;
        }

        IEnumerable<string> Items(Element owner, IEnumerable source, DataTemplate template, DataTemplate groupHeader)
        {
            foreach (var item in source ?? new object[0])
            {
                if (groupHeader != null)
                {
                    yield return "# " + string.Join("  ", Item(owner, item, groupHeader));
                    foreach (var sub in (IEnumerable)item)
                        yield return "  * " + string.Join("  ", Item(owner, sub, template));
                }
                else
                    yield return "* " + string.Join("  ", Item(owner, item, template));
            }
        }

        List<string> Item(Element owner, object item, DataTemplate template)
        {
            if (template is DataTemplateSelector selector)
                template = selector.SelectTemplate(item, owner);
            if (template == null)
                return new List<string> { item?.ToString() };
            if (!items.TryGetValue((owner, item, template), out var view))
            {
                var content = template.CreateContent();
                view = content is ViewCell cell ? cell.View : content as Element;
                view.BindingContext = item;
                view.Parent = owner;
                items[(owner, item, template)] = view;
            }
            return Walk(view);
        }
    }

    class Watch<T> : IObserver<T>
    {
        readonly Action<T> next;
        public Watch(Action<T> next) { this.next = next; }
        public void OnNext(T value) => next(value);
        public void OnCompleted() { }
        public void OnError(Exception error) { }
    }
}
