namespace Mobile.SAL.Common
{
    /// <summary>
    /// Settings shared by every service call.
    /// </summary>
    public static class ServiceConfiguration
    {
        /// <summary>
        /// When set, RESTProvider sends it as a bearer token instead of basic credentials.
        /// </summary>
        public static string BearerAuthToken { get; set; }
    }
}
