using System;
using System.Collections.Generic;

/// <summary>
/// The shoot-delay test of a player PC's robot: J on the client (ShootTestStart flag 1) starts it,
/// K (flag 2) ends it with the average. While it runs, each left click (ShootTestSeq) is matched
/// with the robot's next WeaponFireReq, and the time between them is logged.
/// </summary>
public class ShootDelayTestMgr : GameServiceObject
{
    private static ShootDelayTestMgr m_instance;
    public static ShootDelayTestMgr Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new ShootDelayTestMgr();
            }
            return m_instance;
        }
    }

    private bool[] m_testing = new bool[20];
    private Queue<DateTime>[] m_clicks = new Queue<DateTime>[20];
    private double[] m_delaySum = new double[20];
    private int[] m_shots = new int[20];

    private ShootDelayTestMgr()
    {
        AddEvent(ProtoDef.ShootTestStart, OnShootTestStart);
        AddEvent(ProtoDef.ShootTestSeq, OnShootTestSeq);
        AddEvent(ProtoDef.WeaponFireReq, OnWeaponFireReq);
    }

    /// <summary>
    /// The robot of player PC 40 + id; -1 for other clients.
    /// </summary>
    private static int RobotOfClient(int userid)
    {
        int id = userid - 40;
        return (id >= 1 && id <= 8) || (id >= 11 && id <= 18) ? id : -1;
    }

    void OnShootTestStart(RecvProtoEvent ev)
    {
        int id = RobotOfClient(ev.userid);
        if (id < 0) return;
        ShootTestStart proto = (ShootTestStart)ev.proto;
        if (proto.flag == 1 && !m_testing[id])
        {
            m_testing[id] = true;
            m_clicks[id] = new Queue<DateTime>();
            m_delaySum[id] = 0;
            m_shots[id] = 0;
            Shell.LogInfo("Robot[{0}] 射击延时测试开始", id);
        }
        else if (proto.flag == 2 && m_testing[id])
        {
            m_testing[id] = false;
            Shell.LogInfo("Robot[{0}] 射击延时测试结束 次数:{1} 平均延时:{2:F1}ms", id, m_shots[id], m_shots[id] > 0 ? m_delaySum[id] / m_shots[id] : 0);
        }
    }

    void OnShootTestSeq(RecvProtoEvent ev)
    {
        int id = RobotOfClient(ev.userid);
        if (id < 0 || !m_testing[id]) return;
        m_clicks[id].Enqueue(DateTime.Now);
    }

    void OnWeaponFireReq(RecvProtoEvent ev)
    {
        int id = ev.userid;
        if (id < 0 || id >= 20 || !m_testing[id] || m_clicks[id].Count == 0) return;
        double delay = (DateTime.Now - m_clicks[id].Dequeue()).TotalMilliseconds;
        m_delaySum[id] += delay;
        m_shots[id]++;
        Shell.LogInfo("Robot[{0}] 射击延时:{1:F1}ms", id, delay);
    }
}
