/*
 * Toggle button for UDP listening. Each click posts StartUDPListen or StopUDPListen to NetLoop and
 * flips m_listen, the signal color and the button label.
 */
using UnityEngine;
using UnityEngine.UI;

public class UDPWidget : MonoBehaviour
{
    public Button btnStartListen;
    public InputField inputMulticastAddr;
    public InputField inputListenPort;
    public Image imgSig;

    /// <summary>
    /// Hidden in the Inspector but public, and reset to false in Start, so listening is off at
    /// startup.
    /// </summary>
    [HideInInspector]
    public bool m_listen;
    // Use this for initialization
    void Start()
    {
        m_listen = false;
        btnStartListen.onClick.AddListener(OnBtnClick_StartListen);
    }

    // Update is called once per frame
    void Update()
    {
    }

    void OnBtnClick_StartListen()
    {
        // The UI switches at once on click, with no reply awaited from the network thread.
        if (m_listen == true)
        {
            //stop udp listen
            ThreadPool.NetLoop.PostMessage(MsgID.StopUDPListen, new object[] { });
            imgSig.color = Color.white;
            m_listen = !m_listen;
            btnStartListen.GetComponentInChildren<Text>().text = "StartListen";
        }
        else
        {
            //start udp listen
            ThreadPool.NetLoop.PostMessage(MsgID.StartUDPListen, new object[] { });
            imgSig.color = Color.green;

            m_listen = !m_listen;

            btnStartListen.GetComponentInChildren<Text>().text = "StopListen";
        }
    }
}
