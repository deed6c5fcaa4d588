// Stand-in for Android's android.view.LayoutInflater: builds the view tree of a layout resource.
// An element names a class: a bare name is a framework view (android.widget / android.view /
// android.webkit), a dotted one a support-library or app class (matched ignoring case, as
// Xamarin lower-cases namespaces in layouts). Each view is built with its (Context,
// IAttributeSet) constructor and reads its own attributes. An element with no class becomes a
// FrameLayout when it has children, else a View. <include layout="@layout/x"/> is followed.
using System;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Util;
using Android.Widget;

namespace Android.Views
{
    public class LayoutInflater : Java.Lang.Object
    {
        private static readonly string[] FrameworkPackages = { "Android.Widget.", "Android.Views.", "Android.Webkit." };

        internal LayoutInflater(Context context)
        {
            Context = context;
        }

        public Context Context { get; }

        public static LayoutInflater From(Context context)
        {
            return (LayoutInflater)context.GetSystemService(Context.LayoutInflaterService);
        }

        public View Inflate(int resource, ViewGroup root)
        {
            return Inflate(resource, root, root != null);
        }

        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            ResourceTable table = Context.Resources.Table;
            XElement element = table.Xml(resource, "layout");
            if (element.Name.LocalName == "merge")
            {
                if (root == null || !attachToRoot)
                    throw new InflateException("<merge /> can be used only with a valid ViewGroup root and attachToRoot=true");
                AddChildren(element, root, table);
                return root;
            }
            View view = Build(element, table);
            // With attachToRoot false, the root is ignored here, whereas Android still uses it to
            // give the view its layout parameters.
            if (root != null && attachToRoot)
            {
                root.AddView(view);
                return root;
            }
            return view;
        }

        private View Build(XElement element, ResourceTable table)
        {
            var attrs = new XmlAttributeSet(element, table);
            View view;
            if (element.Name.LocalName == "include")
            {
                string layout = (string)element.Attribute("layout");
                // Here an included layout whose root is <merge> throws, because it is inflated
                // with no root; Android merges that layout's children into the include's parent.
                view = Inflate(table.ResolveId(layout), null, false);
                if (attrs.Android("id") != null)
                    view.Id = attrs.Id(attrs.Android("id"));
                if (attrs.Android("visibility") != null)
                    view.Visibility = (ViewStates)Enum.Parse(typeof(ViewStates), attrs.Android("visibility"), true);
                return view;
            }
            Type type = ViewClass(element.Name.LocalName);
            if (type == null)
            {
                // An element that names no known class becomes a placeholder here, where Android
                // throws InflateException.
                view = element.HasElements ? new FrameLayout(Context, attrs) : new View(Context, attrs);
                view.ElementName = element.Name.LocalName.Split('.').Last();
            }
            else
            {
                ConstructorInfo ctor = type.GetConstructor(new[] { typeof(Context), typeof(IAttributeSet) });
                if (ctor == null)
                    throw new InflateException("Binary XML: " + type.FullName + " has no (Context, IAttributeSet) constructor");
                try
                {
                    view = (View)ctor.Invoke(new object[] { Context, attrs });
                }
                catch (TargetInvocationException e)
                {
                    throw new InflateException("Binary XML: error inflating class " + element.Name.LocalName + ": " + e.InnerException?.Message);
                }
            }
            if (view is ViewGroup group)
                AddChildren(element, group, table);
            return view;
        }

        private void AddChildren(XElement element, ViewGroup group, ResourceTable table)
        {
            foreach (XElement child in element.Elements())
            {
                // Android makes <requestFocus> give its parent the focus; this stub drops the
                // element.
                if (child.Name.LocalName != "requestFocus")
                    group.AddView(Build(child, table));
            }
        }

        private static Type ViewClass(string name)
        {
            Assembly framework = typeof(View).Assembly;
            if (!name.Contains('.'))
            {
                return FrameworkPackages.Select(p => framework.GetType(p + name)).FirstOrDefault(t => t != null && typeof(View).IsAssignableFrom(t));
            }
            Type type = framework.GetType(name, false, true);
            if (type == null && Host.Device.Current?.AppAssembly != null)
                type = Host.Device.Current.AppAssembly.GetType(name, false, true);
            return type != null && typeof(View).IsAssignableFrom(type) ? type : null;
        }
    }
}
