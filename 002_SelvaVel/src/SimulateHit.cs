/// <summary>
/// 机器人受击模拟（GM命令状态下）
/// </summary>
public class SimulateHit
{
    private int m_hitType;
    private int m_robotid;
    private int m_hitNum;

    private RobotManager m_robotManager;
    private DataManager m_data;

    private float m_time = 0;
    /// <summary>
    /// Stays 0 for a hit type other than the two that Start handles, and then Update fires a hit
    /// every frame.
    /// </summary>
    private float m_interval;
        
    public SimulateHit(int HitType, int robotID, int hitNum)
    {
        m_hitType = HitType;
        m_robotid = robotID;
        m_hitNum = hitNum;
    }

    public void Start()
    {
        m_robotManager = RobotManager.Instance;
        m_data = DataManager.Instance;
        //受击间隔：如果是(1)小弹丸则间隔为0.5秒 ；(2)大弹丸则间隔为1秒
        if (m_hitType == (int)UtilityDefine.HitType.armorHit)
        {
            m_interval = 0.5f;
        }
        else if (m_hitType == (int)UtilityDefine.HitType.superHit)
        {
            m_interval = 1f;
        }
    }

    public void Update()
    {
        m_time += GameService.deltaTime;
        if (m_time >= m_interval)
        {
            // Subtracting instead of zeroing keeps the leftover time: 0.52 s with a 0.5 s interval
            // carries 0.02 s into the next frame, and at most one hit fires per frame.
            m_time -= m_interval;
            OnHit();   //执行受击
        }
    }

    public void OnHit()
    {
        // Every simulated hit uses the small bullet type, whatever the hit type.
        m_robotManager.robots[m_robotid].Proc_OnHit(m_hitType, (int)UtilityDefine.BulletType.smallBullet);
        if (m_robotManager.robots[m_robotid].m_rdata.curhp == 0)
        {
            //hp空，则受击终止（无需等受击次数完成）
            GMManager.Instance.EndSimulateHit();
        }
        // The count drops by one per hit, so hitNum 10 ends the simulation after ten hits unless
        // hp reaches 0 first.
        m_hitNum--;
        if (m_hitNum == 0)
        {
            //受击次数为0，则受击完毕
            GMManager.Instance.EndSimulateHit();
        }
    }

    public void OnDestroy()
    {
        Shell.LogWarning("Hit End");
    }
}
