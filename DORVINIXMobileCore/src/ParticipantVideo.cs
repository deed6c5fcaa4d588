/*
 * Groups a participant's user, connection and SIP ids with the view that shows their video.
 */
namespace DORVINIX.Mobile.Core
{
    class ParticipantVideo
    {
        public string UserId { get; set; }

        public string ConnectionId { get; set; }
        /// <summary>
        /// False when the id is null, empty or only whitespace.
        /// </summary>
        public bool IsValidConnectionId{
            get{
                return !string.IsNullOrWhiteSpace(ConnectionId);
            }
        }
        public string SIPConnectionId { get; set; }

        public BaseVideoView VideoView { get; set; }
    }
}
