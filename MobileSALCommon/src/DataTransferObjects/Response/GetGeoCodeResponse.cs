/*
 * A service response that adds one geographic location to the shared status.
 */
using Mobile.DOL.Common;
using Newtonsoft.Json;

namespace Mobile.SAL.Common.DataTransferObjects.Response
{
    public class GetGeoCodeResponse : ServiceResponse
    {
        public GeoLocation GeoLocation { get; set; }
    }
}
