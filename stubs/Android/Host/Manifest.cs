// Part of the Android stand-in's host (the phone): the app's AndroidManifest.xml as installed.
// Xamarin's build merges the [Application] and [Activity] attributes into the manifest; this does
// the same, matching a manifest android:name to a class by the attribute's Name, else by the
// class's full name (ignoring case), else by its simple name. Services come from the manifest's
// <service> elements, with the actions of their intent filters.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;

namespace Android.Host
{
    /// <summary>
    /// Reads the installed manifest, then matches each declared application, activity and service
    /// name to a non-abstract class of the app, and adds [Activity] classes the manifest leaves
    /// out, with the attribute's theme filling any missing one.
    /// </summary>
    internal sealed class Manifest
    {
        internal string Package { get; private set; }

        internal string VersionName { get; private set; }

        internal int VersionCode { get; private set; }

        internal Type ApplicationType { get; private set; }

        internal string ApplicationLabel { get; private set; }

        internal List<ActivityEntry> Activities { get; } = new List<ActivityEntry>();

        /// <summary>The permissions the app asks for (uses-permission).</summary>
        internal List<string> Permissions { get; } = new List<string>();

        internal ActivityEntry Launcher => Activities.FirstOrDefault(a => a.IsLauncher);

        /// <summary>The app's services by the intent-filter actions they take.</summary>
        private readonly Dictionary<string, Type> serviceActions = new Dictionary<string, Type>();

        internal static Manifest Load(string path, Assembly app)
        {
            XNamespace android = ResourceTable.AndroidNs;
            XElement root = XDocument.Load(path).Root;
            XElement application = root.Element("application");
            var m = new Manifest
            {
                Package = (string)root.Attribute("package"),
                VersionName = (string)root.Attribute(android + "versionName"),
                VersionCode = (int?)root.Attribute(android + "versionCode") ?? 0,
                ApplicationLabel = (string)application?.Attribute(android + "label"),
            };
            m.Permissions.AddRange(root.Elements("uses-permission").Select(e => (string)e.Attribute(android + "name")));
            Type[] types = app.GetTypes().Where(t => !t.IsAbstract).ToArray();
            string appName = (string)application?.Attribute(android + "name");
            m.ApplicationType = appName != null
                ? Resolve(appName, types.Where(t => typeof(Application).IsAssignableFrom(t)), t => t.GetCustomAttribute<ApplicationAttribute>()?.Name)
                : types.FirstOrDefault(t => typeof(Application).IsAssignableFrom(t) && t.GetCustomAttribute<ApplicationAttribute>() != null);
            if (appName != null && m.ApplicationType == null)
                throw new InvalidOperationException("The manifest's application class " + appName + " is not in the app.");
            Type[] activities = types.Where(t => typeof(Activity).IsAssignableFrom(t)).ToArray();
            foreach (XElement e in application?.Elements("activity") ?? Enumerable.Empty<XElement>())
            {
                string name = (string)e.Attribute(android + "name");
                // Only launchMode="singleTop" is kept; Android's singleTask and singleInstance
                // modes, like standard, become Multiple here.
                var entry = new ActivityEntry
                {
                    Name = name,
                    Type = Resolve(name, activities, t => t.GetCustomAttribute<ActivityAttribute>()?.Name),
                    Label = (string)e.Attribute(android + "label"),
                    Theme = (string)e.Attribute(android + "theme"),
                    LaunchMode = (string)e.Attribute(android + "launchMode") == "singleTop" ? LaunchMode.SingleTop : LaunchMode.Multiple,
                    IsLauncher = e.Elements("intent-filter").Any(f =>
                        f.Elements("action").Any(a => (string)a.Attribute(android + "name") == Intent.ActionMain)
                        && f.Elements("category").Any(c => (string)c.Attribute(android + "name") == Intent.CategoryLauncher)),
                };
                m.Activities.Add(entry);
            }
            Type[] services = types.Where(t => typeof(Service).IsAssignableFrom(t)).ToArray();
            foreach (XElement e in application?.Elements("service") ?? Enumerable.Empty<XElement>())
            {
                // Service classes are matched by name only, as the attribute-name lookup always
                // gives null, so a Xamarin [Service] Name is ignored here.
                Type type = Resolve((string)e.Attribute(android + "name"), services, t => null);
                foreach (XElement action in e.Elements("intent-filter").Elements("action"))
                    m.serviceActions[(string)action.Attribute(android + "name")] = type;
            }
            foreach (Type t in activities)
            {
                var attr = t.GetCustomAttribute<ActivityAttribute>();
                if (attr == null)
                    continue;
                ActivityEntry entry = m.Activities.FirstOrDefault(a => a.Type == t);
                if (entry == null)
                {
                    entry = new ActivityEntry { Name = attr.Name ?? t.Namespace?.ToLowerInvariant() + "." + t.Name, Type = t };
                    m.Activities.Add(entry);
                }
                entry.Theme ??= attr.Theme;
            }
            return m;
        }

        /// <summary>
        /// Falling back to the simple class name is looser than Android, which loads the one fully
        /// qualified class named.
        /// </summary>
        private static Type Resolve(string name, IEnumerable<Type> candidates, Func<Type, string> attributeName)
        {
            string full = name.StartsWith(".", StringComparison.Ordinal) ? name.Substring(1) : name;
            string simple = full.Split('.').Last();
            var list = candidates.ToList();
            return list.FirstOrDefault(t => attributeName(t) == name)
                ?? list.FirstOrDefault(t => string.Equals(t.FullName, full, StringComparison.OrdinalIgnoreCase))
                ?? list.FirstOrDefault(t => t.Name == simple && attributeName(t) == null);
        }

        internal Type ServiceFor(string action)
        {
            return serviceActions.TryGetValue(action, out Type type) ? type : null;
        }

        internal ActivityEntry Find(Type type)
        {
            return Activities.FirstOrDefault(a => a.Type == type);
        }

        /// <summary>The activity a device command names: by class name, manifest name or attribute name.</summary>
        internal ActivityEntry Find(string name)
        {
            return Activities.FirstOrDefault(a => string.Equals(a.Type?.Name, name, StringComparison.OrdinalIgnoreCase))
                ?? Activities.FirstOrDefault(a => string.Equals(a.Name, name, StringComparison.OrdinalIgnoreCase));
        }
    }
}
