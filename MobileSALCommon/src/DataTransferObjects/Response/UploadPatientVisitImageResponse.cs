/*
 * A service response with no data beyond the shared status and messages.
 */
using Mobile.DOL.Common;

namespace Mobile.SAL.Common.DataTransferObjects.Response
{
    public class UploadPatientVisitImageResponse : ServiceResponse
    {

    }
}
