namespace Mobile.Util.Cache
{
    /// <summary>
    /// What the custom views (CheckBoxButton, IdButton, VisitItemList) keep between draws; their
    /// files import this namespace, and they keep nothing in it yet.
    /// </summary>
    public static class ViewCache
    {
    }
}
