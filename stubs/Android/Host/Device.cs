// Stands in for the phone and its launcher: boots the app from its manifest as Android does
// (Resource.UpdateIdValues as Xamarin's runtime calls it, the Application class and its OnCreate,
// then the MAIN/LAUNCHER activity), runs its UI thread, and takes the device commands of
// shared/DESIGN.md one at a time, returning the screen after each. The device program is a
// console over this class, and the tests drive it the same way.
//
// Settling: after each command the host waits until the UI thread has been idle for QuietMillis
// (nothing queued or running, nothing delayed due in that window, no HTTP request of this process
// in flight, no work waiting for a pool thread: on a busy machine the HTTP client's start of a
// request, or its callback with the reply, can wait there longer than QuietMillis), at most
// SettleTimeoutMillis; then it prints the screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Webkit;
using Android.Widget;

namespace Android.Host
{
    public sealed class Device : IDisposable
    {
        private readonly string resourcesDir;
        private readonly string manifestPath;
        private readonly string dataDir;

        internal string DataDir => dataDir;
        private readonly List<KeyValuePair<string, string>> settings;
        private readonly Dictionary<string, SharedPreferencesFile> preferences = new Dictionary<string, SharedPreferencesFile>();

        /// <param name="app">The app's assembly (its Resource class, Application and activities).</param>
        /// <param name="resourcesDir">The app's Resources folder (values, layout, menu, drawable).</param>
        /// <param name="manifestPath">The app's AndroidManifest.xml.</param>
        /// <param name="dataDir">Where the app's data (SharedPreferences) is kept between runs.</param>
        /// <param name="settings">Values resources to replace for this run, by name (--set NAME=VALUE).</param>
        public Device(Assembly app, string resourcesDir, string manifestPath, string dataDir, IEnumerable<KeyValuePair<string, string>> settings)
        {
            AppAssembly = app;
            this.resourcesDir = resourcesDir;
            this.manifestPath = manifestPath;
            this.dataDir = dataDir;
            this.settings = settings?.ToList() ?? new List<KeyValuePair<string, string>>();
        }

        /// <summary>A device for an app whose build output holds its Resources folder and
        /// Properties/AndroidManifest.xml beside the assembly.</summary>
        public static Device ForApp(Assembly app, string dataDir, IEnumerable<KeyValuePair<string, string>> settings = null)
        {
            string dir = Path.GetDirectoryName(app.Location);
            return new Device(app, Path.Combine(dir, "Resources"), Path.Combine(dir, "Properties", "AndroidManifest.xml"), dataDir, settings);
        }

        /// <summary>How long the UI thread must stay idle for a command to have settled.</summary>
        public int QuietMillis { get; set; } = 250;

        /// <summary>The longest a command waits to settle.</summary>
        public int SettleTimeoutMillis { get; set; } = 10000;

        public bool HasQuit { get; private set; }

        internal static Device Current { get; private set; }

        internal Assembly AppAssembly { get; }

        internal Looper Looper { get; private set; }

        internal Resources Resources { get; private set; }

        internal Manifest Manifest { get; private set; }

        internal ActivityStack Stack { get; private set; }

        internal Screen Screen { get; private set; }

        internal ContextImpl AppContext { get; private set; }

        internal Application Application { get; private set; }

        /// <summary>The video sessions of the app's process (the OpenTok stand-in's cloud).</summary>
        internal Xamarin.Vonage.VideoCloud VideoCloud { get; } = new Xamarin.Vonage.VideoCloud();

        /// <summary>Starts the app as the phone does when its icon is first tapped; returns the screen.</summary>
        public string Boot()
        {
            if (Current != null && Current != this)
                throw new InvalidOperationException("Another device is running in this process; dispose it first (a phone runs one app process).");
            Current = this;
            HttpTracker.Start();
            Type resource = AppAssembly.GetTypes().FirstOrDefault(t => t.Name == "Resource" && t.GetMethod("UpdateIdValues", BindingFlags.Public | BindingFlags.Static) != null)
                ?? throw new InvalidOperationException("The app has no Resource class with UpdateIdValues().");
            resource.GetMethod("UpdateIdValues").Invoke(null, null);
            Resources = new Resources(new ResourceTable(resourcesDir, resource, settings));
            Manifest = Manifest.Load(manifestPath, AppAssembly);
            Screen = new Screen(this);
            Stack = new ActivityStack(this);
            AppContext = new ContextImpl(this);
            Looper = Looper.StartMain(Report);
            Ui(() =>
            {
                Application app = CreateApplication();
                app.Attach(AppContext);
                Application = app;
                Application.Context = app;
                app.OnCreate();
                if (Manifest.Launcher != null)
                    Stack.StartFromLauncher(Manifest.Launcher, null);
            });
            return Settle();
        }

        private Application CreateApplication()
        {
            Type type = Manifest.ApplicationType;
            if (type == null)
                return new Application();
            ConstructorInfo peer = type.GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(IntPtr), typeof(JniHandleOwnership) }, null);
            if (peer != null)
                return (Application)peer.Invoke(new object[] { IntPtr.Zero, JniHandleOwnership.DoNotTransfer });
            return (Application)Activator.CreateInstance(type);
        }

        /// <summary>Runs one device command and returns the screen after it has settled.</summary>
        public string Execute(string commandLine)
        {
            if (HasQuit)
                throw new InvalidOperationException("The device has quit.");
            CommandLine c = CommandLine.Parse(commandLine ?? "");
            string command = c.Words.Count == 0 ? "screen" : c.Words[0].ToLowerInvariant();
            string arg = c.Words.Count > 1 ? c.Words[1] : null;
            switch (command)
            {
                case "start":
                    Start(c);
                    break;
                case "screen":
                    break;
                case "type":
                    Ui(() => Type(arg, c.Rest(2)));
                    break;
                case "tap":
                case "hold":
                    Ui(() => Tap(arg, c.Words.Count > 1 && c.Quoted[1], command == "hold"));
                    break;
                case "check":
                    Ui(() => Check(arg));
                    break;
                case "menu":
                    Ui(() => Menu(arg));
                    break;
                case "back":
                    Ui(Back);
                    break;
                case "home":
                    Ui(() => Stack.MoveToBackground());
                    break;
                case "wait":
                    System.Threading.Thread.Sleep(arg == null ? 0 : int.Parse(arg, CultureInfo.InvariantCulture));
                    break;
                case "quit":
                    Dispose();
                    return "";
                case "open":
                    Ui(() => Open(c.Rest(1)));
                    break;
                case "push":
                    Push(c);
                    break;
                case "peer":
                    Ui(() => VideoCloud.Peer(arg, c.Words.Count > 2 ? c.Words[2] : null, c.Rest(3), Screen.Note));
                    break;
                default:
                    Screen.Note("unknown command: " + command);
                    break;
            }
            return Settle();
        }

        public void Dispose()
        {
            if (HasQuit)
                return;
            HasQuit = true;
            Looper?.Quit();
            if (Current == this)
                Current = null;
        }

        private string Settle()
        {
            if (!Looper.WaitIdle(QuietMillis, SettleTimeoutMillis, () => HttpTracker.InFlight > 0 || System.Threading.ThreadPool.PendingWorkItemCount > 0 || Screen.ShowsProgress))
                Screen.Note("the app was still busy after " + SettleTimeoutMillis + " ms");
            string text = null;
            if (!Looper.Send(() => text = Screen.Render(), SettleTimeoutMillis))
                return "! the app is not responding: its UI thread has been busy for " + SettleTimeoutMillis + " ms";
            return text;
        }

        /// <summary>Runs host work on the UI thread; what it throws is reported on the screen.</summary>
        private void Ui(Action action)
        {
            bool ran = Looper.Send(() =>
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    Report(e);
                }
            }, SettleTimeoutMillis);
            if (!ran)
                Screen.Note("the app is not responding: the command waits behind its busy UI thread");
        }

        /// <summary>An exception thrown on the UI thread or in a service: printed, and the device
        /// goes on.</summary>
        internal void Report(Exception e)
        {
            while (e is TargetInvocationException && e.InnerException != null)
                e = e.InnerException;
            Console.Error.WriteLine("device: exception on the UI thread: " + e);
            Screen.Note("exception: " + e.GetType().FullName + ": " + e.Message);
        }

        internal string Text(string raw)
        {
            return raw == null ? null : (string)Resources.Table.Resolve(raw, "string");
        }

        internal ISharedPreferences Preferences(string name)
        {
            lock (preferences)
            {
                if (!preferences.TryGetValue(name, out var file))
                    preferences[name] = file = new SharedPreferencesFile(Path.Combine(dataDir, "shared_prefs", name + ".json"));
                return file;
            }
        }

        private void Start(CommandLine c)
        {
            int first = c.Words.Count > 1 && !c.Words[1].Contains('=') ? 2 : 1;
            string name = first == 2 ? c.Words[1] : null;
            var extras = new List<KeyValuePair<string, object>>();
            for (int i = first; i < c.Words.Count; i++)
            {
                int eq = c.Words[i].IndexOf('=');
                if (eq <= 0)
                {
                    Screen.Note("an extra is key=value: " + c.Words[i]);
                    return;
                }
                string value = c.Words[i].Substring(eq + 1);
                extras.Add(new KeyValuePair<string, object>(c.Words[i].Substring(0, eq), c.Quoted[i] ? value : Typed(value)));
            }
            Ui(() =>
            {
                if (name == null && extras.Count == 0 && (!Stack.IsEmpty || Manifest.Launcher != null))
                {
                    Stack.BringToFront();
                    return;
                }
                ActivityEntry entry = name == null ? Manifest.Launcher : Manifest.Find(name);
                if (entry == null)
                {
                    Screen.Note(name == null ? "the manifest names no launcher activity" : "no activity " + name + " in the app's manifest");
                    return;
                }
                Stack.StartFromLauncher(entry, intent =>
                {
                    foreach (var extra in extras)
                    {
                        switch (extra.Value)
                        {
                            case bool b:
                                intent.PutExtra(extra.Key, b);
                                break;
                            case int n:
                                intent.PutExtra(extra.Key, n);
                                break;
                            default:
                                intent.PutExtra(extra.Key, (string)extra.Value);
                                break;
                        }
                    }
                });
            });
        }

        /// <summary>true/false are bools, digits ints, else strings.</summary>
        private static object Typed(string value)
        {
            if (value == "true" || value == "false")
                return value == "true";
            if (value.Length > 0 && value.TrimStart('-').All(char.IsDigit) && value.TrimStart('-').Length > 0)
            {
                if (int.TryParse(value, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out int n))
                    return n;
            }
            return value;
        }

        /// <summary>The top activity, when the app is in front and no dialog covers it; else notes why not.</summary>
        private Activity Front(bool dialogAllowed)
        {
            Activity top = Stack.InBackground ? null : Stack.Top;
            if (top == null)
            {
                Screen.Note("no app screen is in front");
                return null;
            }
            if (!dialogAllowed && Screen.TopDialog() != null)
            {
                Screen.Note("a dialog is in front: tap one of its buttons, or back");
                return null;
            }
            top.Content.Layout();
            return top;
        }

        private IEnumerable<View> Shown(View view)
        {
            if (view.Visibility != ViewStates.Visible)
                yield break;
            yield return view;
            if (view is ViewGroup group)
            {
                foreach (View child in group.LaidOutChildren)
                    foreach (View v in Shown(child))
                        yield return v;
            }
        }

        private View ById(Activity top, string idName)
        {
            return ById(top.Content, idName);
        }

        /// <summary>The shown view with this id name; "name#N" is the Nth of them, from 0 in screen
        /// order (rows inflated from one layout repeat its ids). A view made in code has no id: it
        /// is found by its type name instead ("EditText").</summary>
        private View ById(View root, string idName)
        {
            if (idName == null)
                return null;
            string name = idName;
            int nth = 0;
            int hash = idName.LastIndexOf('#');
            if (hash > 0 && int.TryParse(idName.Substring(hash + 1), NumberStyles.None, CultureInfo.InvariantCulture, out int n))
            {
                name = idName.Substring(0, hash);
                nth = n;
            }
            var shown = Shown(root).ToList();
            return shown.Where(v => Screen.IdName(v.Id) == name).Skip(nth).FirstOrDefault()
                ?? shown.Where(v => v.Id == 0 && (v.ElementName ?? v.GetType().Name) == name).Skip(nth).FirstOrDefault();
        }

        private View ByText(Activity top, string text)
        {
            var texts = Shown(top.Content).OfType<TextView>().ToList();
            return texts.FirstOrDefault(v => v.Text == text)
                ?? texts.FirstOrDefault(v => string.Equals(v.Text?.Trim(), text.Trim(), StringComparison.OrdinalIgnoreCase));
        }

        private MenuItemImpl MenuItem(Activity top, string target)
        {
            if (!top.PerformPrepareOptionsMenu())
                return null;
            return top.OptionsMenu.Items.Where(i => i.Visible).FirstOrDefault(i =>
                Screen.IdName(i.ItemId) == target || string.Equals(i.Title, target, StringComparison.OrdinalIgnoreCase));
        }

        private void Type(string idName, string text)
        {
            // A dialog showing a view of the app's (SetView) takes the typing; any other dialog
            // in front stops it.
            View dialogView = Stack.InBackground ? null : Screen.TopDialog()?.ContentView;
            Activity top = dialogView != null ? Stack.Top : Front(false);
            if (top == null)
                return;
            if (!(ById(dialogView ?? top.Content, idName) is TextView field))
            {
                Screen.Note("no text field " + idName + " on the screen");
                return;
            }
            if (!field.Enabled)
            {
                Screen.Note(idName + " is disabled");
                return;
            }
            top.OnUserInteraction();
            top.CurrentFocus = field;
            // A trailing \n is the keyboard's action key, as after the last field of a form.
            bool action = text.EndsWith("\\n");
            // Typing hides the field's error unless a text handler set a new one (TextView's
            // hideErrorIfUnchanged); setting Text from code keeps it.
            field.ErrorWasChanged = false;
            field.Text = action ? text.Substring(0, text.Length - 2) : text;
            if (!field.ErrorWasChanged && field.Error != null)
                field.Error = null;
            if (action)
                field.OnEditorAction();
        }

        private void Tap(string target, bool quoted, bool longPress)
        {
            if (target == null)
            {
                Screen.Note("tap what?");
                return;
            }
            if (AppContext.NotificationManager.Tap(target))
                return;
            Dialog dialog = Screen.TopDialog();
            if (dialog != null)
            {
                var button = dialog.Buttons.FirstOrDefault(b => string.Equals(b.Key, target, StringComparison.OrdinalIgnoreCase));
                if (button.Value == null)
                {
                    Screen.Note("the dialog in front has no button " + TextView.Quote(target));
                    return;
                }
                Stack.Top?.OnUserInteraction();
                button.Value();
                return;
            }
            Activity top = Front(false);
            if (top == null)
                return;
            View view = (quoted ? null : ById(top, target)) ?? ByText(top, target);
            if (view == null)
            {
                MenuItemImpl item = MenuItem(top, target);
                if (item != null && !longPress)
                {
                    PickMenuItem(top, item);
                    return;
                }
                Screen.Note("nothing on the screen is " + (quoted ? TextView.Quote(target) : target));
                return;
            }
            top.OnUserInteraction();
            for (View v = view; v != null; v = v.ParentGroup)
            {
                if (!v.Enabled)
                {
                    Screen.Note(target + " is disabled");
                    return;
                }
                if (longPress ? v.PerformLongClick() : v.Clickable)
                {
                    if (!longPress)
                        v.PerformClick();
                    return;
                }
                if (v.ParentGroup is AdapterView list)
                {
                    int position = list.PositionOf(v);
                    if (position >= 0)
                    {
                        if (longPress)
                            list.PerformItemLongClick(v, position, list.IdAt(position));
                        else
                            list.PerformItemClick(v, position, list.IdAt(position));
                        return;
                    }
                }
            }
            Screen.Note("nothing takes a " + (longPress ? "long press" : "tap") + " on " + target);
        }

        private void Check(string idName)
        {
            Activity top = Front(false);
            if (top == null)
                return;
            if (!(ById(top, idName) is CompoundButton box))
            {
                Screen.Note("no check box or radio button " + idName + " on the screen");
                return;
            }
            if (!box.Enabled)
            {
                Screen.Note(idName + " is disabled");
                return;
            }
            top.OnUserInteraction();
            box.PerformClick();
        }

        private void Menu(string target)
        {
            Activity top = Front(false);
            if (top == null)
                return;
            if (string.Equals(target, "home", StringComparison.OrdinalIgnoreCase))
            {
                if (!top.ActionBarHomeAsUp)
                {
                    Screen.Note("this screen shows no up arrow");
                    return;
                }
                top.OnUserInteraction();
                top.OnOptionsItemSelected(new MenuItemImpl(global::Android.Resource.Id.Home, "home"));
                return;
            }
            MenuItemImpl item = target == null ? null : MenuItem(top, target);
            if (item == null)
            {
                Screen.Note("no menu item " + target);
                return;
            }
            PickMenuItem(top, item);
        }

        private void PickMenuItem(Activity top, MenuItemImpl item)
        {
            if (!item.Enabled)
            {
                Screen.Note("the menu item is disabled");
                return;
            }
            top.OnUserInteraction();
            top.OnOptionsItemSelected(item);
        }

        /// <summary>A Firebase data message reaches the service the manifest names for it, on this
        /// (a worker) thread, as Firebase delivers it.</summary>
        private void Push(CommandLine c)
        {
            var data = new Dictionary<string, string>();
            foreach (string word in c.Words.Skip(1))
            {
                int eq = word.IndexOf('=');
                if (eq <= 0)
                {
                    Screen.Note("a message field is key=value: " + word);
                    return;
                }
                data[word.Substring(0, eq)] = word.Substring(eq + 1);
            }
            Type type = Manifest.ServiceFor("com.google.firebase.MESSAGING_EVENT");
            if (type == null)
            {
                Screen.Note("no service in the app's manifest takes Firebase messages");
                return;
            }
            try
            {
                var service = (Firebase.Messaging.FirebaseMessagingService)Activator.CreateInstance(type);
                service.Attach(AppContext);
                service.OnMessageReceived(new Firebase.Messaging.RemoteMessage(data));
            }
            catch (Exception e)
            {
                Report(e);
            }
        }

        /// <summary>The user follows a link in the web page shown.</summary>
        private void Open(string url)
        {
            if (url.Length == 0)
            {
                Screen.Note("open what?");
                return;
            }
            Activity top = Front(false);
            if (top == null)
                return;
            WebView page = Shown(top.Content).OfType<WebView>().FirstOrDefault();
            if (page == null)
            {
                Screen.Note("no web page is shown");
                return;
            }
            top.OnUserInteraction();
            page.FollowLink(url);
        }

        private void Back()
        {
            Dialog dialog = Screen.TopDialog();
            if (dialog != null)
            {
                if (dialog.Cancelable)
                    dialog.Cancel();
                return;
            }
            Activity top = Front(true);
            if (top == null)
                return;
            top.OnUserInteraction();
            top.OnBackPressed();
        }
    }
}
