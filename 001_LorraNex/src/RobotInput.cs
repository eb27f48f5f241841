/*
 * Samples mouse and keyboard into an Input_Device_Status about every 33 ms and posts it to
 * PortLoop as SendInputStatus, where SerialPortThread frames it for the serial link. The same tick
 * sends shoot test messages through NetManager: a sequence message while the left button is held,
 * and a start message with flag 1 or 2 for J or K. Sampling pauses while waiting for players and
 * while the settings panel is open.
 */
using UnityEngine;

public class RobotInput : MonoBehaviour
{
    /// <summary>
    /// Set in Awake so other components can read Instance from their Start.
    /// </summary>
    private static RobotInput m_instance;
    public static RobotInput Instance
    {
        get
        {
            return m_instance;
        }
    }

    /// <summary>
    /// Scales mouse deltas; MouseSensitiveWidget writes it from a slider.
    /// </summary>
    [HideInInspector]
    public float MouseSensitive = 0.6f;

    private float sendMoveTime = 0f;

    private DataManager m_data;

    /// <summary>
    /// Set by GetInputStatus and read by Update right after it: 0 for none, 1 for J, 2 for K.
    /// </summary>
    private int ShootDelayFlag;

    void Awake()
    {
        m_instance = this;
    }

    // Use this for initialization
    void Start()
    {
        m_data = DataManager.Instance;
    }

    private Input_Device_Status GetInputStatus()
    {
        Input_Device_Status obj = new Input_Device_Status();

        ShootDelayFlag = 0;

        float _x = Input.GetAxis("Mouse X");
        float _y = Input.GetAxis("Mouse Y");

        // Deltas within ±0.001 count as zero. Otherwise the value is scaled by 15 × sensitivity
        // and truncated to short, so X = 0.5 at the default 0.6 gives 4.5 and is sent as 4.
        if (_x > -0.001f && _x < 0.001f)
        {
            obj.mouse_x = 0;
        }
        else
        {
            obj.mouse_x = (short)(_x * 15.0f * MouseSensitive);
        }

        if (_y > -0.001f && _y < 0.001f)
        {
            obj.mouse_y = 0;
        }
        else
        {
            // Y is negated, so Y = 0.5 gives -4.
            obj.mouse_y = (short)(_y * (-15.0f * MouseSensitive));
        }

        if (Input.GetKey(KeyCode.Mouse0))
        {
            obj.left_button_down = 1;
        }

        if (Input.GetKey(KeyCode.Mouse1))
        {
            obj.right_button_down = 1;
        }

        // One bit per key, from W at bit 0 up to B at bit 15; W + D + Shift give 1 + 8 + 16 = 25.
        ushort KeyBoard = 0;

        if (Input.GetKey(KeyCode.W))
        {
            KeyBoard |= 1 << 0;
        }
        if (Input.GetKey(KeyCode.S))
        {
            KeyBoard |= 1 << 1;
        }
        if (Input.GetKey(KeyCode.A))
        {
            KeyBoard |= 1 << 2;
        }
        if (Input.GetKey(KeyCode.D))
        {
            KeyBoard |= 1 << 3;
        }
        if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
        {
            KeyBoard |= 1 << 4;
        }
        if(Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl))
        {
            KeyBoard |= 1 << 5;
        }
        if (Input.GetKey(KeyCode.Q))
        {
            KeyBoard |= 1 << 6;
        }
        if (Input.GetKey(KeyCode.E))
        {
            KeyBoard |= 1 << 7;
        }
        if (Input.GetKey(KeyCode.R))
        {
            KeyBoard |= 1 << 8;
        }
        if (Input.GetKey(KeyCode.F))
        {
            KeyBoard |= 1 << 9;
        }
        if (Input.GetKey(KeyCode.G))
        {
            KeyBoard |= 1 << 10;
        }
        if (Input.GetKey(KeyCode.Z))
        {
            KeyBoard |= 1 << 11;
        }
        if (Input.GetKey(KeyCode.X))
        {
            KeyBoard |= 1 << 12;
        }
        if (Input.GetKey(KeyCode.C))
        {
            KeyBoard |= 1 << 13;
        }
        if (Input.GetKey(KeyCode.V))
        {
            KeyBoard |= 1 << 14;
        }
        if (Input.GetKey(KeyCode.B))
        {
            KeyBoard |= 1 << 15;
        }
        if (Input.GetKey(KeyCode.J))
        {
            ShootDelayFlag = 1;
        }
        // K is checked after J, so holding both sends flag 2.
        if (Input.GetKey(KeyCode.K))
        {
            ShootDelayFlag = 2;
        }

        obj.keyboard_value = KeyBoard;

        return obj;
    }

    // Update is called once per frame
    void Update()
    {
        // No input is sampled or sent while waiting for players to be ready.
        if(m_data.GameProgressStatus == BattleState.Wait_Player_Ready)
        {
            return;
        }

        //发送鼠标位置信息
        //每次调用Update,timer增加Time.deltaTime
        sendMoveTime = m_data.IsSettingPanelOpening ? 0f : sendMoveTime + Time.deltaTime;
        //33毫秒发送一次鼠标位置，为了防止发送频率过快
        if (!m_data.IsSettingPanelOpening && sendMoveTime > 0.033f)
        {
            // Subtracting the interval instead of zeroing keeps the average rate near 33 ms when
            // frames run long. The timer stays at zero while the settings panel is open.
            sendMoveTime -= 0.033f;


            // GetInputStatus must run before the ShootDelayFlag checks below, because it resets
            // and sets that field.
            Input_Device_Status obj = GetInputStatus();

            if (obj.left_button_down == 1)
            {
                // Sent on every tick while the left button is held.
                NetManager.Instance.SendProto(ProtoDef.ShootTestSeq, ProtoManager.StructToBytes(new ShootTestSeq()));
            }

            if (ShootDelayFlag == 1)
            {
                ShootTestStart shootTestStart = new ShootTestStart();
                shootTestStart.flag = 0x01;

                NetManager.Instance.SendProto(ProtoDef.ShootTestStart, ProtoManager.StructToBytes(shootTestStart));

            }
            if (ShootDelayFlag == 2)
            {
                ShootTestStart shootTestStart = new ShootTestStart();
                shootTestStart.flag = 0x02;

                NetManager.Instance.SendProto(ProtoDef.ShootTestStart, ProtoManager.StructToBytes(shootTestStart));

            }

            // Picked up by SerialPortThread's SendInputStatus handler on the port thread.
            ThreadPool.PortLoop.PostMessage(MsgID.SendInputStatus, new object[] { obj });
        }
    }
}
