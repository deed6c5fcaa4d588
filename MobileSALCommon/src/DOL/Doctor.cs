/*
 * Declares a public type with no fields, properties or methods.
 */
namespace Mobile.DOL.Common
{
    public class Doctor
    {
    }
}
