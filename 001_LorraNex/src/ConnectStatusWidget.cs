/*
 * Shows four connection indicators. Login state comes from DataManager, the serial port from
 * SerialPortManager, video from VideoPanel.IsPlaying and the robot link from the robot status.
 * Each frame every source is compared with a cached value. The icon sprite, copied from the
 * connect or disconnect prefab, is swapped only on a change.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 判断连接状态
/// </summary>
public class ConnectStatusWidget : MonoBehaviour
{
    public VideoPanel videoPanel;
	/// <summary>
	/// The caches start at 0 and false, so a source that is already 0 or false at startup causes no
	/// change, and its icon keeps the sprite set in the editor.
	/// </summary>
	int m_LoginStatus;

    private bool m_bPort;
    private bool m_bVideo;
    private bool m_bRobot;
	DataManager m_data;

    public Image imgLoginSig, imgPortSig, imgVideoSig, imgRobotSig;

    public GameObject prefabImgConnect, prefabImgDisconnect;

    public Text textLogin, textControl, textVideo, textRobot;

    SerialPortManager m_portMgr;

    // Use this for initialization
    void Start()
    {
		m_data = DataManager.Instance;
        m_portMgr = SerialPortManager.Instance;
        // Looked up by object name in Start, replacing any reference set in the Inspector. If no
        // "VideoPanel" object exists, the GetComponent call throws.
        videoPanel = GameObject.Find("VideoPanel").GetComponent<VideoPanel>();
        InitLanguageItem();
    }

    void InitLanguageItem()
    {
        textLogin.text = Language.GetString("登录");
        textControl.text = Language.GetString("遥控器");
        textVideo.text = Language.GetString("图传");
        textRobot.text = Language.GetString("机器人");
    }

    // Update is called once per frame
    void Update()
    {
        // 登录连接显示未连接和已连接两种图标，断开连接也显示未连接
        if (m_LoginStatus != m_data.LoginStatus)
        {
            m_LoginStatus = m_data.LoginStatus;
           
            // Statuses 0 and 2 both show disconnected. Any other value besides 1 is cached but
            // leaves the icon unchanged.
            if (m_LoginStatus == 0 || m_LoginStatus == 2)
            {
                imgLoginSig.sprite = prefabImgDisconnect.GetComponent<Image>().sprite;
            }
			else if (m_LoginStatus == 1)
			{
				imgLoginSig.sprite = prefabImgConnect.GetComponent<Image>().sprite;
			}
        }
        
        if (m_bPort != m_portMgr.IsConnected)
        {
            m_bPort = m_portMgr.IsConnected;
            if (m_bPort)
            {
                imgPortSig.sprite = prefabImgConnect.GetComponent<Image>().sprite;
            }
            else
            {
                imgPortSig.sprite = prefabImgDisconnect.GetComponent<Image>().sprite;
            }
        }

        if (m_bVideo != videoPanel.IsPlaying)
        {
            m_bVideo = videoPanel.IsPlaying;
			if (m_bVideo)
			{
				imgVideoSig.sprite = prefabImgConnect.GetComponent<Image>().sprite;
			}
			else
			{
				imgVideoSig.sprite = prefabImgDisconnect.GetComponent<Image>().sprite;
			}
        }

        if (m_bRobot != m_data.rdata.robotStatus.connState)
        {
            m_bRobot = m_data.rdata.robotStatus.connState;
            if (m_bRobot)
            {
                imgRobotSig.sprite = prefabImgConnect.GetComponent<Image>().sprite;
            }
            else
            {
                imgRobotSig.sprite = prefabImgDisconnect.GetComponent<Image>().sprite;
            }
        }
    }
}
