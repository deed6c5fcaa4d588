namespace Mobile.DOL.Common
{
    public class PatientRegistration
    {
    }
}
