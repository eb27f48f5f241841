/// <summary>
/// Models one ammunition feeder identified by userID. During battle it adds bullets on a time
/// schedule and on manual request, and it reports its counts about once a second. A progress
/// notification resets it, and each addition is announced to a fixed range of client ids chosen by
/// userID.
/// </summary>
public class MagazineEnv : GameServiceObject
{
    private float m_time = 0f;

    private DataManager m_data = DataManager.Instance;

    public int userID;

    private int configIndex;

    public int m_TotalBulletsNumber;

    public int m_CurBullesNumber;

    private const float CircleTime = 1f;

    public byte online;

    public int status;

    public ushort priErrorCode;

    public ushort subErrorCode;

    public MagazineEnv(int _userID)
    {
        userID = _userID;
        AddEvent(EventDef.NotifyGameProgress, OnNotifyGameProgress);
        Shell.LogInfo("Magazine[{0}] Create Success.", userID);
    }

    private void OnNotifyGameProgress(NotifyGameProgressEvent ev)
    {
        int progress = ev.progress;
        // The unsigned comparisons cover ranges: progress 1–2 or 4–6 resets. For progress 3,
        // (uint)2 <= 1 and (uint)(-1) <= 2 are both false, so self-check keeps the counts.
        if ((uint)(progress - 1) <= 1u || (uint)(progress - 4) <= 2u)
        {
            Reset();
        }
    }

    public void Reset()
    {
        m_TotalBulletsNumber = 0;
        m_CurBullesNumber = 0;
        configIndex = 0;
        m_time = 0f;
        // Reset also sends a status 1 packet with zero counts.
        ResetMagazineProto();
    }

    public override void Update()
    {
        if (m_data.progress != 5)
        {
            return;
        }
        // Schedule entries are used in array order, at most one per Update, once passTime reaches
        // the entry's time. Two entries due at the same moment are applied on consecutive ticks.
        if (configIndex < MagazineConfig.Config.Length && m_data.passTime >= MagazineConfig.Config[configIndex].time)
        {
            m_TotalBulletsNumber += MagazineConfig.Config[configIndex].bulletNum;
            configIndex++;
            Shell.LogInfo("加弹机构[{0}]要求加弹 : {1},Battble_pass_time: {2}", userID, m_TotalBulletsNumber, m_data.passTime);
            NotifyAddBulletOnlyToClient();
        }
        m_time += GameService.deltaTime;
        // Subtracting 1 keeps the overshoot, so reports stay one second apart on average.
        if (!(m_time < 1f))
        {
            m_time -= 1f;
            SendMagazineProto();
        }
    }

    public override void OnDestroy()
    {
        RemoveEvent(EventDef.NotifyGameProgress, OnNotifyGameProgress);
    }

    private void SendMagazineProto()
    {
        tMagazineDownLinkData content = default;
        content.status = 0;
        content.push_bullets = (ushort)m_CurBullesNumber;
        // Counts are cast to ushort, so values above 65535 wrap.
        content.apped_bullets = (ushort)m_TotalBulletsNumber;
        PostProto(ProtoDef.MagazineAck, content, userID);
    }

    private void ResetMagazineProto()
    {
        tMagazineDownLinkData content = default;
        content.status = 1;
        PostProto(ProtoDef.MagazineAck, content, userID);
    }

    public void ManualAddBullet(int num)
    {
        // Zero or negative amounts are ignored. A valid amount is reported at once instead of
        // waiting for the next one-second report, and this works in any phase.
        if (!(num <= 0))
        {
            m_TotalBulletsNumber += num;
            SendMagazineProto();
            Shell.LogInfo("加弹机构[{0}]手动加弹 : {1},Battble_pass_time: {2}", userID, m_TotalBulletsNumber, m_data.passTime);
            NotifyAddBulletOnlyToClient();
        }
    }

    private void NotifyAddBulletOnlyToClient()
    {
        AddBulletNotify notify = new AddBulletNotify();
        notify.MagazineUserId = userID;
        // Only userID 26 and 27 have client ranges, 41–46 and 51–56; other feeders send no notice.
        if (userID == 26)
        {
            for (int i = 41; i <= 46; i++)
            {
                PostProto(ProtoDef.AddBulletNotify, notify, i);
            }
        }
        else if (userID == 27)
        {
            for (int i = 51; i <= 56; i++)
            {
                PostProto(ProtoDef.AddBulletNotify, notify, i);
            }
        }
    }
}
