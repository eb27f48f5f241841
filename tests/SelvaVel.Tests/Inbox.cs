using System.Diagnostics;

namespace SelvaVel.Tests;

/// <summary>What a stand-in peer received: (ProtoDef id, payload) in arrival order.</summary>
public sealed class Inbox
{
    private readonly List<(int id, object msg)> m_list = new List<(int, object)>();

    public void Add(int id, object msg)
    {
        lock (m_list) m_list.Add((id, msg));
    }

    public int Count(int id)
    {
        lock (m_list) return m_list.Count(m => m.id == id);
    }

    public void Clear()
    {
        lock (m_list) m_list.Clear();
    }

    /// <summary>The first message of the id that meets the condition, waiting for it; default if none comes.</summary>
    public T WaitFor<T>(int id, Func<T, bool> condition = null, int timeoutMs = 5000)
    {
        var sw = Stopwatch.StartNew();
        do
        {
            lock (m_list)
            {
                foreach (var m in m_list)
                    if (m.id == id && m.msg is T t && (condition == null || condition(t))) return t;
            }
            Thread.Sleep(20);
        } while (sw.ElapsedMilliseconds < timeoutMs);
        return default(T);
    }

    public bool Has<T>(int id, Func<T, bool> condition = null, int timeoutMs = 5000)
    {
        var sw = Stopwatch.StartNew();
        do
        {
            lock (m_list)
                if (m_list.Any(m => m.id == id && m.msg is T t && (condition == null || condition(t)))) return true;
            Thread.Sleep(20);
        } while (sw.ElapsedMilliseconds < timeoutMs);
        return false;
    }
}
