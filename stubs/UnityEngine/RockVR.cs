// Stand-in for the RockVR video-capture asset (RockVR.Common.Singleton, RockVR.Video
// VideoCaptureCtrl): the recorder keeps its status, says when it starts and stops, and records
// nothing.
namespace RockVR.Common
{
    public class Singleton<T> where T : new()
    {
        private static T s_instance;
        public static T instance { get { return s_instance == null ? (s_instance = new T()) : s_instance; } }
    }
}

namespace RockVR.Video
{
    public class VideoCaptureCtrl
    {
        public enum StatusType { NOT_START, STARTED, STOPPED }

        public StatusType status { get; protected set; } = StatusType.NOT_START;

        public void StartCapture()
        {
            status = StatusType.STARTED;
            UnityEngine.Debug.Log("VideoCaptureCtrl: capture started");
        }

        public void StopCapture()
        {
            status = StatusType.STOPPED;
            UnityEngine.Debug.Log("VideoCaptureCtrl: capture stopped");
        }
    }
}
