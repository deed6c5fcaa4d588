namespace Mobile.BLL.Common
{
    /// <summary>
    /// The business layer's root namespace, which screens import beside its BusinessObjects and
    /// Validation namespaces. Nothing the app calls lives directly in it yet.
    /// </summary>
    public static class BusinessLayer
    {
    }
}
