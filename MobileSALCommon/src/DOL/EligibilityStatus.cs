/*
 * Three eligibility outcomes; Unknown comes first, so it is the default value.
 */
namespace Mobile.DOL.Common
{
    public enum EligibilityStatus
    {
        Unknown,
        Eligible,
        NotEligible
    }
}
