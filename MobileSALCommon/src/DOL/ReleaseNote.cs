/*
 * A public data type in this namespace that declares no members.
 */
namespace Mobile.DOL.Common
{
    public class ReleaseNote
    {
    }
}
