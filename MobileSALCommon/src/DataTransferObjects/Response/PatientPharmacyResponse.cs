/*
 * A service response that adds a list of pharmacies to the shared status.
 */
using System.Collections.Generic;
using Mobile.DOL.Common;
using Newtonsoft.Json;

namespace Mobile.SAL.Common.DataTransferObjects.Response
{
    public class PatientPharmacyResponse : ServiceResponse
    {
        public List<Pharmacy> Pharmacies { get; set; }

    }
}
