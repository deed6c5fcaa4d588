namespace Mobile.DOL.Common
{
    public class UserInfo
    {
        public string UserIdEncrypted { get; set; }
    }
}
