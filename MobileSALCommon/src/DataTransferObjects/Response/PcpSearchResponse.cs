using System.Collections.Generic;
using Mobile.DOL.Common;

namespace Mobile.SAL.Common.DataTransferObjects.Response
{
    /// <summary>
    /// Physicians of the directory matching a search.
    /// </summary>
    public class PcpSearchResponse : ServiceResponse
    {
        public List<PrimaryCarePhysician> PcpList { get; set; }
    }
}
