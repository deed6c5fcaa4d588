/*
 * Declares a public type with no members, so it carries no data.
 */
namespace Mobile.DOL.Common
{
    public class Billing
    {
    }
}
