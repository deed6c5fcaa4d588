using Mobile.DOL.Common;

namespace Mobile.SAL.Common.DataTransferObjects.Response
{
    /// <summary>
    /// Doctor login reply; ValidateDoctorLoginResponse relabels the schedule times as UTC.
    /// </summary>
    public class DoctorAccountResponse : ServiceResponse
    {
        public Doctor Doctor { get; set; }
        public Schedule CurrentSchedule { get; set; }
    }
}
