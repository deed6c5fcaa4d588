/*
 * Notification kinds with explicit numbers, so each value stays fixed if members move; None is
 * zero, the default.
 */
namespace Mobile.Android
{
    public enum NotificationType
    {
        None = 0,
        DoctoryIsReady = 1,
        ViewDischarge = 2,
        DiagnosticOrderReady = 3,
        DiagnosticResultReady = 4,
        OnGoingCall = 5,
        InactivityWarning = 6,
        InactivityLogout = 7
    }
}
