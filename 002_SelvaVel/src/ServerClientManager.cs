/// <summary>
/// The client PCs' side of the match: the fixed values of every robot (ServerBaseSync), the first
/// sync a client gets after its login, and the online state of the player clients.
/// </summary>
public class ServerClientManager : GameServiceObject
{
    /// <summary>
    /// Created on the first read of Instance; the constructor then registers both event handlers
    /// once.
    /// </summary>
    private static ServerClientManager m_instance;
    public static ServerClientManager Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new ServerClientManager();
            }
            return m_instance;
        }
    }

    /// <summary>
    /// Taken when the singleton is built.
    /// </summary>
    private DataManager m_data = DataManager.Instance;

    private ServerClientManager()
    {
        AddEvent(EventDef.ClientLoginInit, OnClientLoginInit);
        AddEvent(EventDef.ClientStatusNotify, OnClientStatusNotify);
    }

    /// <summary>
    /// Robot ids 1–8 take slots 0–7 and ids 11–18 slots 8–15.
    /// </summary>
    private static int RobotID(int slot)
    {
        // For example, slot 7 gives 8, slot 8 gives 11 and slot 15 gives 18.
        return slot < 8 ? slot + 1 : slot + 3;
    }

    /// <summary>
    /// Player clients 41–46 take slots 0–5 and 51–56 slots 6–11; -1 for other clients.
    /// </summary>
    private static int ClientSlot(int userid)
    {
        // For example, 46 gives slot 5, 51 gives 6 and 56 gives 11, matching the 12 entries of
        // clientStatusData sent in FirstSync.
        if (userid >= 41 && userid <= 46) return userid - 41;
        if (userid >= 51 && userid <= 56) return userid - 45;
        return -1;
    }

    /// <summary>
    /// Fills one entry per robot slot in RobotID order. A slot whose robot is null is left at its
    /// default, and the robots table must accept ids up to 18.
    /// </summary>
    public void SendServerBaseSyncData(int userid)
    {
        ServerBaseSync proto = new ServerBaseSync();
        proto.robotsBaseSyncData = new RobotBaseDataSync[16];
        for (int i = 0; i < 16; i++)
        {
            RobotData r = m_data.robots[RobotID(i)];
            if (r == null) continue;
            RobotBaseDataSync s = new RobotBaseDataSync();
            s.userid = (ushort)r.userid;
            s.id = (byte)r.id;
            s.type = (byte)r.type;
            s.level = (byte)r.level;
            s.cpuID = r.cpuID;
            s.fixHp = r.fixHp;
            s.fixPower = r.fixPower;
            s.fixSmallSpeed = r.fixSmallSpeed;
            s.fixSmallFreq = r.fixSmallFreq;
            s.fixSmallHeatEnergy = r.fixSmallHeatEnergy;
            s.fixSmallHeatEnergyCoolRate = r.fixSmallHeatEnergyCoolRate;
            s.fixBigSpeed = r.fixBigSpeed;
            s.fixBigFreq = r.fixBigFreq;
            s.fixBigHeatEnergy = r.fixBigHeatEnergy;
            s.fixBigHeatEnergyCoolRate = r.fixBigHeatEnergyCoolRate;
            s.expOffer = r.expOffer;
            s.curExpAddRate = r.curExpAddRate;
            // Only the current rebirth delay is narrowed to ushort here.
            s.curRebornCD = (ushort)r.curRebornCD;
            s.fixExpUpgradeNeed = r.fixExpUpgradeNeed;
            s.fixExpAddRate = r.fixExpAddRate;
            s.fixRebornCD = r.fixRebornCD;
            proto.robotsBaseSyncData[i] = s;
        }
        PostProto(ProtoDef.ServerBaseSyncAck, proto, userid);
    }

    /// <summary>
    /// The client is marked online (1) before the sync is built, so its own slot already shows
    /// online. FirstSyncAck is posted before ServerBaseSyncAck.
    /// </summary>
    void OnClientLoginInit(ClientLoginInitEvent ev)
    {
        int slot = ClientSlot(ev.userid);
        if (slot >= 0) m_data.clientStatusData[slot] = 1;

        FirstSync proto = new FirstSync();
        proto.gameMode = (byte)m_data.GameMode;
        proto.battleFirstData.progress = (byte)m_data.progress;
        proto.battleFirstData.isPaused = m_data.isPaused;
        proto.robotsFirstData = new RobotFirstData[16];
        proto.robotstatus = new RobotStatusNotify[16];
        proto.clinetStatus = new byte[12];
        for (int i = 0; i < 16; i++)
        {
            // The user id is written for every slot, so each entry carries its robot id even where
            // the robot or its state machine is missing.
            proto.robotsFirstData[i].userid = (ushort)RobotID(i);
            RobotData r = m_data.robots[RobotID(i)];
            // Robots without a state machine keep an all-default status entry.
            if (r == null || r.m_robotStateMachine == null) continue;
            RobotStatusMachine m = r.m_robotStateMachine;
            proto.robotstatus[i].robotUserId = r.userid;
            proto.robotstatus[i].connState = m.CONNCETSTATE;
            proto.robotstatus[i].joinState = m.JOINSTATE;
            proto.robotstatus[i].survivalState = m.SURVIVALSTATE;
            proto.robotstatus[i].deathSubState = m.DEATHSUBSTATE;
            proto.robotstatus[i].wifiWeak = m.WIFIWeak;
            proto.robotstatus[i].moduleOnline = m.MODULEONLINE;
            proto.robotstatus[i].batteryLow = m.BATTERYLOW;
            proto.robotstatus[i].idConflict = m.IDCONFLICT;
        }
        // Copies all 12 player client states, including slots never reported, which keep whatever
        // clientStatusData holds.
        for (int i = 0; i < 12; i++)
        {
            proto.clinetStatus[i] = (byte)m_data.clientStatusData[i];
        }
        PostProto(ProtoDef.FirstSyncAck, proto, ev.userid);
        SendServerBaseSyncData(ev.userid);
    }

    void OnClientStatusNotify(ClientStatusNotifyEvent ev)
    {
        int slot = ClientSlot(ev.clientID);
        // Notifications from ids outside the two player ranges are ignored.
        if (slot >= 0) m_data.clientStatusData[slot] = ev.status;
    }
}
