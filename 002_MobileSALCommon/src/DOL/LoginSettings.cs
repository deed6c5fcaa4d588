namespace Mobile.DOL.Common
{
    public class LoginSettings
    {
    }
}
