/*
 * Declares a public type without members; an instance stores nothing.
 */
namespace Mobile.DOL.Common
{
    public class Login
    {
    }
}
