    /// <summary>
    /// Tracks and commands one robot base, bound to robot index userID - 1 for userIDs 8 and 18.
    /// Update copies the robot's join status into online. Only while progress is 5, it opens a
    /// closed base (status 2 to 1) when its robot has joined with surviveStatus 0, or has been
    /// unjoined for over 120 seconds. setBaseDevStatus logs and sends each accepted command, and
    /// progress 4 or 6 closes the base again. EnvManager fills the motor fields and
    /// baseRobotUpStatus from the device's reports and publishes them.
    /// </summary>
    public class BaseRobotDevice : GameServiceObject
    {
        private DataManager m_data;
        public int userID;
        /// <summary>
        /// Last commanded state (1 open, 2 closed), kept apart from baseRobotUpStatus, which holds
        /// what the device reports.
        /// </summary>
        public byte baseRobotStatus;
        public byte baseRobotUpStatus;
        public int online;

        public byte base_moto_one_status;            // 电机一开启状态
        public byte base_moto_one_block_status;      // 电机一堵转状态
        public byte base_moto_one_online_status;     // 电机一在线状态
        public byte base_moto_two_status;            // 电机二开启状态
        public byte base_moto_two_block_status;      // 电机二堵转状态
        public byte base_moto_two_online_status;     // 电机二在线状态
        public byte base_moto_three_status;          // 电机三开启状态
        public byte base_moto_three_block_status;    // 电机三堵转状态
        public byte base_moto_three_online_status;   // 电机三在线状态

        /// <summary>
        /// Seconds accumulated while the robot is unjoined during progress 5; compared against 120.
        /// </summary>
        public float deletaTime = 0;

        public BaseRobotDevice(int _userID)
        {
            userID = _userID;
            m_data = DataManager.Instance;
            baseRobotStatus = 2;    //默认收缩状态
            AddEvent(EventDef.NotifyGameProgress, OnNotifyGameProgress);
        }
        public override void Update()
        {
            //判断上下线状态
            if (userID == 8)
            {
                // userID 8 reads robots[7] and 18 reads robots[17]; any other userID never updates
                // online or acts on the base.
                online = m_data.robots[7].joinStatus;
            }
            else if (userID == 18)
            {
                online = m_data.robots[17].joinStatus;
            }
            //对局未开始则不操作基地
            if (m_data.progress != 5)
            {
                return;
            }
            //否则操作基地
            else
            {
                if (userID == 8)
                {
                    // Only a closed base (2) is opened, so this fires once per closing rather than
                    // every frame.
                    if (m_data.robots[7].surviveStatus == 0 && m_data.robots[7].m_robotStateMachine.JOINSTATE && baseRobotStatus == 2)
                    {
                    setBaseDevStatus(1);
                    } 
                    if (!m_data.robots[7].m_robotStateMachine.JOINSTATE)
                    {
                    deletaTime += Shell.deltaTime;  //如果机器人下线计时
                    if (deletaTime > 120 && baseRobotStatus == 2)
                        {
                            setBaseDevStatus(1);
                        }
                    }
                }
                else if (userID == 18)
                {
                    if (m_data.robots[17].surviveStatus == 0 && m_data.robots[17].m_robotStateMachine.JOINSTATE && baseRobotStatus == 2)
                    {
                    setBaseDevStatus(1);
                    }
                    if (!m_data.robots[17].m_robotStateMachine.JOINSTATE)
                    {
                    deletaTime += Shell.deltaTime;  //如果机器人下线计时
                    if (deletaTime > 120 && baseRobotStatus == 2)
                        {
                            setBaseDevStatus(1);
                        }
                    }
                }
            }

        }

    public void setBaseDevStatus(byte status)             //设置机器人基地状态
        {
            // Values other than 1 and 2 are ignored: nothing is logged, stored or sent.
            if (status == 1 || status == 2) {
                if (status == 1)
                {
                    if (userID == 8)
                    {
                        Shell.LogInfo("红方基地展开");
                    }
                    else
                    {
                        Shell.LogInfo("蓝方基地展开");
                    }
            }
                else if (status == 2)
                {
                    if (userID == 8)
                    {
                        Shell.LogInfo("红方基地闭合");
                    }
                    else
                    {
                        Shell.LogInfo("蓝方基地闭合");
                    }
            }
                baseRobotStatus = status;
                SendBaseRobotDeviceProto(status);
            }

        }
        private void SendBaseRobotDeviceProto(byte ctrl)   //发送协议             //发送机器人基地状态
        {
            baseShellControl ack;
            ack = new baseShellControl();
            ack.base_shell_control = ctrl;
            // Sends ctrl as base_shell_control to this base's userID.
            SendProtoEvent ev = new SendProtoEvent(ProtoDef.BaseRobotDevAck, userID);
            ev.proto = ack;
            ev.module_type = 0x93;
            PostProto(ev);
        }
        private void OnNotifyGameProgress(NotifyGameProgressEvent ev) //对局结束
        {
            int progress = ev.progress;
            // Progress 4 or 6 closes the base, which lets the opening checks in Update act again.
            if (progress == 4 || progress == 6)
            {
            setBaseDevStatus(2);
            }
        }

        public override void OnDestroy()
        {
            RemoveEvent(EventDef.NotifyGameProgress, OnNotifyGameProgress);
        }
    }
