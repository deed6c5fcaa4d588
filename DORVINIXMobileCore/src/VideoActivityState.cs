using Mobile.DOL.Common;

namespace DORVINIX.Mobile.Core
{
    public class VideoActivityState
    {
        // User ID of the supported user for the visit.
        public long UserId { get; set; }

        // Whether video services have been initialized
        public bool IsInitialized { get; set; }

        // Whether video connection is active for the call
        public bool IsConnected { get; set; }

        // Whether video is actively being transmitted (not whether camera is in use)
        public bool IsVideoPublished { get; set; }

        // Whether the microphone audio is being transmitted to the other participants
        public bool IsAudioPublished { get; set; }

        // Identifies which scope a supported user is using to connect to the visit
        public string ScopeId { get; set; }

        public VideoActivityState()
        {
        }

        /// <summary>
        /// Copies field by field, and passing null throws NullReferenceException.
        /// </summary>
        public VideoActivityState(VideoActivityState state) 
        {
            UserId = state.UserId;
            IsInitialized = state.IsInitialized;
            IsConnected = state.IsConnected;
            IsVideoPublished = state.IsVideoPublished;
            IsAudioPublished = state.IsAudioPublished;
            ScopeId = state.ScopeId;
        }

        /// <summary>
        /// Clears per-call state only, keeping UserId and IsInitialized. ScopeId becomes empty, not
        /// null.
        /// </summary>
        public void Reset()
        {
            IsConnected = false;
            IsVideoPublished = false;
            IsAudioPublished = false;
            ScopeId = string.Empty;
        }
    }
}
