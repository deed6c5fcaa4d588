// Part of the Android stand-in: the menu and menu items behind IMenu and IMenuItem (Android's
// MenuBuilder / MenuItemImpl), listed on the device screen and picked with `menu` or `tap`.
using System.Collections.Generic;

namespace Android.Views
{
    internal sealed class MenuImpl : Java.Lang.Object, IMenu
    {
        internal List<MenuItemImpl> Items { get; } = new List<MenuItemImpl>();

        internal void Clear()
        {
            Items.Clear();
        }
    }

    internal sealed class MenuItemImpl : Java.Lang.Object, IMenuItem
    {
        internal MenuItemImpl(int itemId, string title)
        {
            ItemId = itemId;
            Title = title;
        }

        public int ItemId { get; }

        internal string Title { get; }

        internal bool Visible { get; set; } = true;

        internal bool Enabled { get; set; } = true;
    }
}
