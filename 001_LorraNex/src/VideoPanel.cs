/*
 * Shows a capture-card feed on a RawImage and starts or stops video recording on command. Start
 * registers handlers for the reset and record messages on the main loop and keeps the image's
 * original texture. It then opens the first webcam device whose name contains "capture". While
 * playing and not paused, Update keeps the webcam texture on the image, and StopCapture puts the
 * original texture back.
 */
using UnityEngine;
using UnityEngine.UI;
using RockVR.Video;
using RockVR.Common;

public class VideoPanel : MonoBehaviour
{
		public RawImage rawImage;
		private Texture saveTexture;
		private WebCamTexture webTexture;
		private bool bPlaying;
		private bool bContinue;
		

		private static VideoPanel m_instance;
	
		public bool IsPlaying{
				get{ return bPlaying;}
		}
		
		public static VideoPanel Instance{
				get{ return m_instance;}
		}
	
		void Awake ()
		{
				// The last instance to wake becomes Instance.
				m_instance = this;
		}

		void Start ()
		{
				
				ThreadPool.MainLoop.RegisterMessage (MsgID.CMD_RESET_ALL, (System.Action)OnResetAll);
				ThreadPool.MainLoop.RegisterMessage (MsgID.CMD_VIDEO_RECORD, (System.Action<int>)OnVideoRecord);
				
				bPlaying = false;

				saveTexture = rawImage.texture;

				WebCamDevice[] arrayDevice = WebCamTexture.devices;
				if (null != arrayDevice && arrayDevice.Length > 0) {
						for (int i = 0; i < arrayDevice.Length; ++i) {
								// The match ignores case, but the device is opened by its original
								// name.
								string name = arrayDevice [i].name.ToLower ();
								if (name.Contains ("capture")) {
										StartCapture (arrayDevice [i].name);
										break;
								}
						}
				}

				return;
		}

	private void OnVideoRecord(int isRecord)
    {
        // Positive values start recording; zero or negative values stop it.
        if (isRecord > 0) StartRecord();
        else StopRecord();
    }

		private void OnResetAll ()
		{
				StopRecord ();
		}


		void OnDestroy ()
		{
				ThreadPool.MainLoop.RemoveMessage (MsgID.CMD_RESET_ALL);
				ThreadPool.MainLoop.RemoveMessage (MsgID.CMD_VIDEO_RECORD);
		}
	
		public void Pause ()
		{
				bContinue = false;
		}
	
		public void Continue ()
		{
				bContinue = true;
		}
	
		void Update ()
		{
				if (bPlaying && bContinue) {
						rawImage.texture = webTexture;
				}
		}
	
		public void StartCapture (string deviceName)
		{
				// 1920×1080 at 60 fps is only a request; the device may deliver a different mode.
				webTexture = new WebCamTexture (deviceName, 1920, 1080, 60);
				webTexture.Play ();
				bPlaying = true;
				bContinue = true;
		
		}
	
		public void StopCapture ()
		{
				if (webTexture != null && webTexture.isPlaying) {
						webTexture.Stop ();
						Destroy (webTexture);
				}
				
				rawImage.texture = saveTexture;
				bPlaying = false;
				bContinue = false;
		}
	
		public void StartRecord ()
		{
				// Recording starts only when the DataManager setting is above 0. Any exception is
				// logged and swallowed.
				if (DataManager.Instance.IsRecordVideo > 0) {
						try{
						Singleton<VideoCaptureCtrl>.instance.StartCapture ();
						}
						catch{
								Debug.Log("Video StartRecord Exception");
						}
				}
		}
	
		public void StopRecord ()
		{
				if (Singleton<VideoCaptureCtrl>.instance.status == VideoCaptureCtrl.StatusType.STARTED) {
					try{
						Singleton<VideoCaptureCtrl>.instance.StopCapture ();
					}
					catch{
								Debug.Log("Video StopRecord Exception");
						}
				}
		}
}
