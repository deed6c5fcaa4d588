/*
 * A service response that adds a discharge, its release note, one pharmacy and a list of reference
 * documents to the shared status and messages.
 */
using System.Collections.Generic;
using Mobile.DOL.Common;
using Newtonsoft.Json;

namespace Mobile.SAL.Common.DataTransferObjects.Response
{
	public class GetDischargeResponse : ServiceResponse
	{
		public Discharge Discharge { get; set; }
		public ReleaseNote DischargeReleaseNote { get; set; }
		public Pharmacy Pharmacy { get; set; }
        public List<ReferenceDocument> ReferenceMaterials { get; set; } 
	}
}
