/*
 * Shows the serial link state. Each frame it compares SerialPortManager.IsConnected with the last
 * seen value and, on a change, shows or hides the signal image and shows or clears the port name.
 */
using UnityEngine;
using UnityEngine.UI;

public class PortWidget : MonoBehaviour
{
    public Text textSerialPort;
    public Image imgSig;

    SerialPortManager m_portMgr;
    /// <summary>
    /// Starts false, matching the manager's initial disconnected state.
    /// </summary>
    bool m_bOpen;

    // Use this for initialization
    void Start()
    {
        m_portMgr = SerialPortManager.Instance;
    }

    // Update is called once per frame
    void Update()
    {
        if (m_bOpen != m_portMgr.IsConnected)
        {
            m_bOpen = m_portMgr.IsConnected;
            if (m_bOpen)
            {
                imgSig.gameObject.SetActive(true);
                textSerialPort.text = m_portMgr.CurPortName;
            }
            else
            {
                imgSig.gameObject.SetActive(false);
                textSerialPort.text = string.Empty;
            }
        }
    }
}
