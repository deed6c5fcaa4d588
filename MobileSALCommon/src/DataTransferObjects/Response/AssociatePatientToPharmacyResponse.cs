/*
 * A service response that adds a list of pharmacies to the shared success flag and messages.
 */
using System.Collections.Generic;
using Mobile.DOL.Common;
using Newtonsoft.Json;

namespace Mobile.SAL.Common.DataTransferObjects.Response
{
    public class AssociatePatientToPharmacyResponse: ServiceResponse
    {
        public List<Pharmacy> Pharmacies { get; set; }
   
   }
}
