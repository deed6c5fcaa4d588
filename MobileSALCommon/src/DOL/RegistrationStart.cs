namespace Mobile.DOL.Common
{
    /// <summary>
    /// Where a registration was started from; handed to the create-account screen as JSON.
    /// </summary>
    public class RegistrationStart
    {
    }
}
