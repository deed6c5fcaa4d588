/*
 * A service response that carries a visit together with its doctor, assessments, histories, plans,
 * images, payments and video provider.
 */
using System.Collections.Generic;
using Mobile.DOL.Common;
using Newtonsoft.Json;

namespace Mobile.SAL.Common.DataTransferObjects.Response
{
	public class StartPatientVisitResponse : ServiceResponse
	{
		public PatientVisit PatientVisit { get; set; }
		public Doctor Doctor { get; set; }
		public List<PatientVisitAssessment> PatientVisitAssessments { get; set; }
		public List<PatientVisitHistory> PatientVisitHistories { get; set; }
		public List<PatientVisitPlan> PatientVisitPlans { get; set; }
		public List<VisitImage> VisitImages { get; set; }
		public List<VisitPayment> VisitPayments { get; set; }
        public VideoProvider VideoProvider { get; set; }
	}
}
