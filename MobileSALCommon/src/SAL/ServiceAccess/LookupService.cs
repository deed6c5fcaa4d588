using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Mobile.DOL.Common;
using Mobile.SAL.Common.DataTransferObjects.Response;

namespace Mobile.SAL.Common.ServiceAccess
{
    /// <summary>
    /// The lookups over the server's directories: the primary care physician search.
    /// </summary>
    public class LookupService : ServiceBase
    {
        public LookupService(string userName, string password) : base(userName, password)
        {
        }

        /// <summary>
        /// Physicians whose first, last or practice name matches the text; a reply without a list
        /// counts as an empty one.
        /// </summary>
        public async Task<PcpSearchResponse> PcpSearch(string searchText)
        {
            try
            {
                var url = ServiceConfiguration.GetServiceUrl("api/lookup/pcp?searchText=" + Uri.EscapeDataString(searchText ?? ""));
                var response = ValidateResponse<PcpSearchResponse>(await Provider.GetAsync(url, AuthorizationToken));
                if (response.Successful && response.PcpList == null)
                    response.PcpList = new List<PrimaryCarePhysician>();
                return response;
            }
            catch (Exception ex)
            {
                return Failed<PcpSearchResponse>(ex, "Pcp search failed");
            }
        }
    }
}
