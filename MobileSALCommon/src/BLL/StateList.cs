namespace Mobile.BLL.Common.BusinessObjects
{
    /// <summary>
    /// The US states and the District of Columbia by their postal abbreviations, for pick lists.
    /// Index 0 is a placeholder that stands for "no state chosen".
    /// </summary>
    public static class StateList
    {
        public static string[] States { get; } =
        {
            "--",
            "AK", "AL", "AR", "AZ", "CA", "CO", "CT", "DC", "DE", "FL", "GA", "HI", "IA", "ID", "IL", "IN",
            "KS", "KY", "LA", "MA", "MD", "ME", "MI", "MN", "MO", "MS", "MT", "NC", "ND", "NE", "NH", "NJ",
            "NM", "NV", "NY", "OH", "OK", "OR", "PA", "RI", "SC", "SD", "TN", "TX", "UT", "VA", "VT", "WA",
            "WI", "WV", "WY"
        };
    }
}
