/*
 * Runs one robot's delay test in either direction; m_count and m_interval are shared by both and
 * read again when a report row is written. Down: StartSendPackage arms the sender, Update sends
 * one packet per elapsed interval, RecvAck adds each round trip, and RecvDownReport writes the
 * row. Up: SendTestStartUpAck stores the settings and tells the robot to start, and RecvUpReport
 * writes its row.
 */
using System;
using System.IO;

/// <summary>
/// The communication delay test of one robot. Down: sends count DownData packets at the interval,
/// then DownComplete, times the robot's acks and writes the robot's report as one row of the down
/// CSV. Up: tells the robot to start and writes its report as one row of the up CSV.
/// </summary>
public class RobotTimeDelay : GameServiceObject
{
    public int robotId;

    private int m_count;
    private int m_interval;
    private int m_sent;
    private float m_time;
    private bool m_sending = false;
    private int m_ackCount;
    private long m_delaySum;

    public override void Update()
    {
        if (!m_sending) return;
        m_time += GameService.deltaTime * 1000f;
        // Only one packet goes out per tick, and the leftover time is kept. With a 10 ms interval
        // and 20 ms ticks, m_time nets +10 each tick, so packets leave every 20 ms.
        if (m_time < m_interval) return;
        m_time -= m_interval;
        TestTimeDelayDownData data = new TestTimeDelayDownData();
        data.data = new byte[368];
        // After count packets, the next due interval sends DownComplete instead. A count of 3
        // gives seqs 1, 2 and 3, then DownComplete with seq 3, and sending stops.
        if (m_sent < m_count)
        {
            data.seq = (uint)++m_sent;
            data.curTime = NowMs();
            PostProto(ProtoDef.TestTimeDelayDownData, data, robotId);
        }
        else
        {
            data.seq = (uint)m_count;
            data.curTime = NowMs();
            PostProto(ProtoDef.TestTimeDelayDownComplete, data, robotId);
            m_sending = false;
        }
    }

    private static long NowMs()
    {
        return DateTimeOffset.Now.ToUnixTimeMilliseconds();
    }

    public void StartSendPackage(int count, int intervalMs)
    {
        m_count = count;
        m_interval = intervalMs;
        m_sent = 0;
        // m_time starts at one interval, so the first packet goes out on the next Update.
        m_time = intervalMs;
        m_ackCount = 0;
        m_delaySum = 0;
        m_sending = true;
    }

    public void RecvAck(TestTimeDelayDownData ack)
    {
        m_ackCount++;
        // This is the round trip in server milliseconds, from the ack's curTime to now.
        m_delaySum += NowMs() - ack.curTime;
    }

    public void RecvDownReport(TestTimeDelayDownRecord report)
    {
        // Packets that were not acked count as lost, so 100 sent and 97 acked give 3 lost and a
        // rate of 0.03. The mean delay is the integer division of the summed round trips.
        int lost = m_count - m_ackCount;
        File.AppendAllText(TestTimeDelayManager.Instance.downTestPath, string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}\n",
            robotId, DateTime.Now.ToString("HH:mm:ss"), m_count, m_interval / 1000f,
            Rate(report.uartLossCnt), Rate(report.wifiLossCnt), lost - report.wifiLossCnt, lost, Rate(lost),
            report.uartDelay, m_ackCount > 0 ? m_delaySum / m_ackCount : 0, LossSeq(report.wifiLossTab, report.wifiLossCnt)), System.Text.Encoding.Default);
    }

    public void SendTestStartUpAck(int count, int intervalMs)
    {
        m_count = count;
        m_interval = intervalMs;
        TestTimeDelayUpStartAck ack = new TestTimeDelayUpStartAck();
        ack.count = (uint)count;
        ack.interval = (uint)intervalMs;
        PostProto(ProtoDef.TestTimeDelayUpStart, ack, robotId);
    }

    public void RecvUpReport(TestTimeDelayUpRecord report)
    {
        File.AppendAllText(TestTimeDelayManager.Instance.upTestPath, string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10}\n",
            robotId, DateTime.Now.ToString("HH:mm:ss"), m_count, m_interval / 1000f, report.globalDelay, report.uartDelay,
            report.uartLossCnt, Rate(report.uartLossCnt), report.wifiLossCnt, Rate(report.wifiLossCnt),
            LossSeq(report.wifiLossTab, report.wifiLossCnt)), System.Text.Encoding.Default);
    }

    private float Rate(int lost)
    {
        return m_count > 0 ? (float)lost / m_count : 0f;
    }

    private static string LossSeq(ushort[] tab, int count)
    {
        if (tab == null) return "";
        // Only the first count entries are joined, clamped to the table length.
        return string.Join(" ", new ArraySegment<ushort>(tab, 0, Math.Min(count, tab.Length)));
    }
}
