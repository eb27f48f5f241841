/// <summary>
/// Keeps the game mode in one lazily created instance and writes it to DataManager: 1 at creation,
/// then whatever SetGameMode receives, which is also broadcast.
/// </summary>
public class GameMode : GameServiceObject
{
    public const int ICRA_GAME_MODE = GameModeType.ICRA_MODE;
    private int m_gameMode;

    private static GameMode m_instance;

    private DataManager data = DataManager.Instance;

    public static GameMode Instance
    {
        get
        {
            if (m_instance == null)
            {
                return m_instance = new GameMode();
            }
            return m_instance;
        }
    }

    private GameMode()
    {
        m_gameMode = 1;
        data.GameMode = m_gameMode;
        Shell.LogInfo("Current Game Mode {0}", data.GameMode);
    }

    /// <summary>
    /// Mode 2 turns on ICRA scoring in battle settlement. No range check is made on the value.
    /// </summary>
    public void SetGameMode(int gameMode)
    {
        data.GameMode = gameMode;
        Shell.LogInfo("Current Game Mode {0}", data.GameMode);
        GameModeSync content = default;
        content.GameMode = data.GameMode;
        PostProto(ProtoDef.GameModeAck, content, 60);
    }
}
