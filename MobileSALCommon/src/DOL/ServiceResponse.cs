using System.Collections.Generic;

namespace Mobile.DOL.Common
{
    /// <summary>
    /// Base of every service reply: the success flag and the messages the service sent.
    /// </summary>
    public class ServiceResponse
    {
        public bool Successful { get; set; }
        public List<ResponseMessage> Messages { get; set; } = new List<ResponseMessage>();

        public void AddMessage(string code, List<string> associatedValues, bool isError, List<string> messages)
        {
            if (Messages == null)
                Messages = new List<ResponseMessage>();

            Messages.Add(new ResponseMessage { Code = code, AssociatedValueList = associatedValues, IsError = isError, Messages = messages });
        }
    }
}
