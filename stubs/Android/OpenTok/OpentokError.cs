// Stand-in for the OpenTok (Vonage Video) Android SDK's com.opentok.android.OpentokError: what
// went wrong, in which part. The SDK's numeric codes repeat (several are 2000), so here each code
// has a value of its own.
namespace Com.Opentok.Android
{
    public class OpentokError : Java.Lang.Object
    {
        private readonly ErrorCode errorCode;

        internal OpentokError(Domain domain, ErrorCode errorCode, string message)
        {
            ErrorDomain = domain;
            this.errorCode = errorCode;
            Message = message;
        }

        public Domain ErrorDomain { get; }

        public string Message { get; }

        public ErrorCode GetErrorCode()
        {
            return errorCode;
        }

        /// <summary>
        /// Only the session domain exists here; the SDK's Domain also has PublisherErrorDomain and
        /// SubscriberErrorDomain.
        /// </summary>
        public enum Domain
        {
            SessionErrorDomain,
        }

        public enum ErrorCode
        {
            AuthorizationFailure = 1004,
            CameraFailed,
            ConnectionDropped,
            ConnectionFailed,
            ConnectionRefused,
            ConnectionTimedOut,
            InvalidSessionId,
            NoMessagingServer,
            P2PSessionMaxParticipants,
            PublisherCameraAccessDenied,
            PublisherCannotAccessCamera,
            PublisherInternalError,
            PublisherTimeout,
            PublisherUnableToPublish,
            PublisherUnexpectedPeerConnectionDisconnection,
            PublisherWebRTCError,
            SessionBlockedCountry,
            SessionConnectionTimeout,
            SessionIllegalState,
            SessionInternalError,
            SessionInvalidSignalType,
            SessionNullOrInvalidParameter,
            SessionPublisherNotFound,
            SessionSignalDataTooLong,
            SessionSignalTypeTooLong,
            SessionSubscriberNotFound,
            SessionUnexpectedGetSessionInfoResponse,
            SubscriberInternalError,
            SubscriberServerCannotFindStream,
            SubscriberWebRTCError,
            UnknownError,
            UnknownPublisherInstance,
            UnknownSubscriberInstance,
            VideoCaptureFailed,
            VideoRenderFailed,
        }
    }
}
