/*
 * Holds a registration's first name, last name and e-mail as settable strings.
 */
namespace Mobile.DOL.Common
{
    public class PatientRegistration
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }
    }
}
