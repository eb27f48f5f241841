/*
 * SrcCheckData carries one hit's target, time, type, position and window lists into the killer
 * search. Start first reads RecordManager.Instance, whose first access builds the manager and
 * registers its handlers, then runs the base Start.
 */
using System.Collections.Generic;

public class SrcCheckData
{
    public List<AttackSrcData> listAtk;
    public List<DamageSrcData> listDmg;
    public int targetRobotId;
    public float beHitTime;
    public int hitType;
    public int hpchange;
    public int dir;
    public GPS gps;
    public SrcCheckData() { }
}
public class HpRecords
{
    public float Hp_ByHit;
    public float Hp_ByOverSpeed;
    public float Hp_ByOverPower;
    public float Hp_ByOverFreq;
    public float Hp_ByModuleOffline;
    public float Hp_ByWifiOffline;
    public float Hp_ByWarning;
}

public class RecordService : BaseService
{
    public RecordManager recordManager = null;

    protected override void Start()
    {
        recordManager = RecordManager.Instance;
        base.Start();
    }
}
