/*
 * Declares fixed sets of named values for video streams, participant views and states, error
 * codes, media issues and name placement; nothing here holds state or runs logic, and each enum
 * takes implicit int values counted from zero in declaration order.
 */
namespace DORVINIX.Mobile.Core
{
    /// <summary>
    /// UNKNOWN is value 0, so an unset field of this type reads as UNKNOWN.
    /// </summary>
    public enum VideoStreamType
    {
        UNKNOWN, CAMERA, SCREEN
    }
    
    public enum ParticipantViewType
    {
        REMOTE_VIEW, THUMBNAIL_VIEW
    }
    
    /// <summary>
    /// Values run from 0 to 36 in listed order; inserting or reordering a member shifts every later
    /// number, which matters wherever these are stored or compared as integers.
    /// </summary>
    public enum ErrorCode
    {
        AUTHORIZATION_FAILURE, CAMERA_FAILED, CONNECTION_DROPPED, CONNECTION_FAILED, CONNECTION_REFUSED,
        CONNECTION_TIMED_OUT, INVALID_SESSION_ID, NO_MESSAGING_SERVER, P2P_SESSION_MAX_PARTICIPANTS,
        PUBLISHER_CAMERA_ACCESS_DENIED, PUBLISHER_CANNOT_ACCESS_CAMERA, PUBLISHER_INTERNAL_ERROR, PUBLISHER_TIMEOUT,
        PUBLISHER_UNABLE_TO_PUBLISH, PUBLISHER_UNEXPECTED_PEER_CONNECTION_DISCONNECTION, PUBLISHER_WEB_RTC_ERROR,
        SESSION_BLOCKED_COUNTRY, SESSION_CONNECTION_TIMEOUT, SESSION_DISCONNECTED, SESSION_ILLLEGAL_STATE,
        SESSION_INTERNAL_ERROR, SESSION_INVALID_SIGNAL_TYPE, SESSION_NULL_OR_INVALID_PARAMETER, SESSION_PUBLISHER_NOT_FOUND,
        SESSION_SIGNAL_DATA_TOO_LONG, SESSION_SIGNAL_TYPE_TOO_LONG, SESSION_SUBSCRIBER_NOT_FOUND,
        SESSION_UNEXPECTED_GET_SESSION_INFO_RESPONSE, SUBSCRIBER_INTERNAL_ERROR, SUBSCRIBER_SERVER_CANNOT_FIND_STREAM,
        SUBSCRIBER_SESSION_DISCONNECTED, SUBSCRIBER_WEB_RTC_ERROR, UNKNOWN_ERROR, UNKNOWN_PUBLISHER_INSTANCE,
        UNKNOWN_SUBSCRIBER_INSTANCE, VIDEO_CAPTURE_FAILED, VIDEO_RENDER_FAILED
    }
    
    /// <summary>
    /// INIT is 0 and therefore the default; CONNECTING is 6.
    /// </summary>
    public enum VideoState
    {
        INIT, DISCONNECTED, CONNECTED, ONHOLD, PAUSED, LOST_CONNECTION, CONNECTING
    }    
    
    public enum MediaIssueType
    {
        NONE, VIDEO_QUALITY_WARNING, VIDEO_DISABLED
    }
    
    /// <summary>
    /// Its members share values 0, 1 and 2 with MediaIssueType in matching positions, so a cast
    /// maps VIDEO_WARNING to VIDEO_QUALITY_WARNING.
    /// </summary>
    public enum VideoNetworkErrorType
    {
        NONE, VIDEO_WARNING, VIDEO_DISABLED
    }
    
    public enum VideoReasonType
    {
        UNKNOWN, PUBLISH, SUBSCRIBE, QUALITY
    }
    
    /// <summary>
    /// DISCONNECTED is 0, so a default value reads as disconnected.
    /// </summary>
    public enum ParticipantConnectionStatus
    {
        DISCONNECTED, CONNECTED, CONNECTING
    }
    
    public enum ParticipantStatus
    {
        WAITING, MUTED, AUDIO_ONLY, SIP_AUDIO_ONLY
    }
    
    /// <summary>
    /// NONE is 0 and the default.
    /// </summary>
    public enum ParticipantNameAlignment
    {
        NONE, TOP, BOTTOM
    }
}
