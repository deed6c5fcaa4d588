// Stand-in for Firebase Cloud Messaging's FirebaseMessagingService (Xamarin.Firebase.Messaging):
// the app's service that the device's `push` command delivers each data message to, as the
// service the manifest names for com.google.firebase.MESSAGING_EVENT, on a worker thread.
namespace Firebase.Messaging
{
    public class FirebaseMessagingService : Android.App.Service
    {
        public virtual void OnMessageReceived(RemoteMessage message)
        {
        }
    }
}
