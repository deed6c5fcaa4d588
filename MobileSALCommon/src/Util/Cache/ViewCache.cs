namespace Mobile.Util.Cache
{
    /// <summary>
    /// The namespace the custom views' files (CheckBoxButton, IdButton, VisitItemList) import;
    /// nothing in it is used.
    /// </summary>
    public static class ViewCache
    {
    }
}
