namespace Mobile.DOL.Common
{
    public class Patient
    {
    }
}
