// Stand-in for Android's android.view.MenuInflater: adds the <item>s of a menu resource
// (android:id, title, visible, enabled; <group>s flattened) to a menu.
using System.Linq;
using System.Xml.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Util;

namespace Android.Views
{
    public class MenuInflater : Java.Lang.Object
    {
        private readonly Context context;

        public MenuInflater(Context context)
        {
            this.context = context;
        }

        public void Inflate(int menuRes, IMenu menu)
        {
            ResourceTable table = context.Resources.Table;
            var items = ((MenuImpl)menu).Items;
            // Items of a nested <menu> are added to this menu here, where Android puts them in a
            // submenu; <group> attributes are ignored.
            foreach (XElement e in table.Xml(menuRes, "menu").Descendants().Where(x => x.Name.LocalName == "item"))
            {
                var a = new XmlAttributeSet(e, table);
                string id = a.Android("id");
                items.Add(new MenuItemImpl(id == null ? 0 : a.Id(id), a.Text(a.Android("title")))
                {
                    Visible = a.Bool(a.Android("visible")) ?? true,
                    Enabled = a.Bool(a.Android("enabled")) ?? true,
                });
            }
        }
    }
}
