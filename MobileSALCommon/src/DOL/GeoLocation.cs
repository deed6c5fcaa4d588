/*
 * Declares a public type that holds no data and does nothing.
 */
namespace Mobile.DOL.Common
{
    public class GeoLocation
    {
    }
}
