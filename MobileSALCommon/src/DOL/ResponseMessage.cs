using System.Collections.Generic;

namespace Mobile.DOL.Common
{
    /// <summary>
    /// One message of a service reply, as AService reads it from ErrorMessages or UserMessages.
    /// </summary>
    public class ResponseMessage
    {
        public string Code { get; set; }
        public List<string> AssociatedValueList { get; set; }
        public bool IsError { get; set; }
        public List<string> Messages { get; set; }
    }
}
