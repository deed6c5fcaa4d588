using System;
using Mobile.DOL.Common;
using Mobile.SAL.Common.DataTransferObjects.Request;
using Mobile.SAL.Common.REST;
using Mobile.Util.Common.Logging;

namespace Mobile.SAL.Common.ServiceAccess
{
    /// <summary>
    /// Base of the service classes: the caller's basic credentials (RESTProvider sends the bearer
    /// token instead when one is set) and the failed reply for a call that could not be made.
    /// </summary>
    public abstract class ServiceBase : AService
    {
        protected AuthorizationToken AuthorizationToken { get; }

        protected ServiceBase(string userName, string password)
        {
            AuthorizationToken = new AuthorizationToken { UserName = userName, Password = password };
        }

        internal static RESTProvider Provider
        {
            get { return new RESTProvider(); }
        }

        protected T Failed<T>(Exception ex, string what) where T : ServiceResponse, new()
        {
            Logger.Instance.Error(ex, what);
            var response = new T { Successful = false };
            response.AddMessage(ParseResponseException, null, true, null);
            return response;
        }

        /// <summary>
        /// A reply that parsed but lacks the value the call is for counts as failed.
        /// </summary>
        protected static T Require<T>(T response, string value) where T : ServiceResponse
        {
            if (response.Successful && string.IsNullOrWhiteSpace(value))
            {
                response.Successful = false;
                response.AddMessage(ParseResponseException, null, true, null);
            }
            return response;
        }
    }
}
