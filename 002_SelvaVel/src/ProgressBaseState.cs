/// <summary>
/// Base for every phase, giving each one the progress controller and shared data.
/// </summary>
public class ProgressBaseState : GameServiceObject
{
    public GameProgress m_parent;

    public DataManager m_data;

    public ProgressBaseState()
    {
        m_parent = GameProgress.Instance;
        m_data = DataManager.Instance;
    }
}
