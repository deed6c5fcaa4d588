namespace Mobile.DOL.Common
{
    public class Discharge
    {
    }
}
