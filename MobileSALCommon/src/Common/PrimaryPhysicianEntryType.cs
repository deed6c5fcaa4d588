namespace IXROVELClinicalClientBasic.Common
{
    /// <summary>
    /// How a user may give their primary care physician: typed into a form, picked from the
    /// physician directory search, or either. Set per user in the login reply's settings.
    /// </summary>
    public enum PrimaryPhysicianEntryType
    {
        Manual,
        Search,
        Both
    }
}
