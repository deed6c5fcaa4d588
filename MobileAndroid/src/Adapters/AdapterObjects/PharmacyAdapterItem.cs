namespace Mobile.Android.Adapters.AdapterObjects
{
    /// <summary>
    /// One pharmacy row of a pharmacy list, as PharmacyEvent and PharmacyButtonEvent report it.
    /// </summary>
    public class PharmacyAdapterItem
    {
    }
}
