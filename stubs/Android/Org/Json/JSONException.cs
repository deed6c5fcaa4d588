// Stand-in for Android's org.json.JSONException: text that is not the JSON asked for, or a
// missing value.
namespace Org.Json
{
    public class JSONException : Java.Lang.Exception
    {
        public JSONException(string message) : base(message)
        {
        }
    }
}
