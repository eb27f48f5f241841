/*
 * Drives the match through its phases. A single instance holds the current phase object and
 * replaces it through SetState, which each timed phase also calls when its timer runs out. Every
 * change sends in-process listeners the new progress number and broadcasts progress and pause
 * state as a protocol message. Handlers let operators pause and resume the active phase, let a
 * referee end a battle with a chosen winner, and end a battle early when robot deaths meet the
 * configured in-game condition. Each phase's constructor writes its own progress number to
 * DataManager, and these checks read it from there.
 */
using System;

public class GameProgress : GameServiceObject
{
    /// <summary>
    /// These names map onto GameProgressType values, and several names share the same value.
    /// </summary>
    public const int GAME_PROGRESS_PREPARE = GameProgressType.PREPARE;
    public const int GAME_PROGRESS_AGAIN_PREPARE = GameProgressType.PREPARE;
    public const int GAME_PROGRESS_READY = GameProgressType.FREEZE;
    public const int GAME_PROGRESS_BATTLE = GameProgressType.BATTLE;
    public const int GAME_PROGRESS_AGAIN_BATTLE = GameProgressType.BATTLE_CONFIRM;
    public const int GAME_PROGRESS_WAIT_SURE = GameProgressType.BATTLE_VALIDATE;
    public const int GAME_PROGRESS_RESULT = GameProgressType.BATTLE_VALIDATE;
    private ProgressBaseState m_curState;

    private static GameProgress m_instance;

    private DataManager m_data = DataManager.Instance;

    public static GameProgress Instance
    {
        get
        {
            if (m_instance == null)
            {
                return m_instance = new GameProgress();
            }
            return m_instance;
        }
    }

    /// <summary>
    /// The handlers are registered only once, because the private constructor runs only through
    /// Instance.
    /// </summary>
    private GameProgress()
    {
        AddEvent(EventDef.RobotDeath, OnRobotDeath);
        AddEvent(EventDef.JudgeWinDirect, OnJudgeWinDirectly);
        AddEvent(EventDef.PauseGame, OnPauseGame);
        AddEvent(EventDef.ResumeGame, OnResumeGame);
    }

    /// <summary>
    /// Startup always enters FreeState, progress 1.
    /// </summary>
    public override void Start()
    {
        SetState(typeof(FreeState));
        Shell.LogWarning("Initial Set Free");
    }

    private void OnPauseGame(PauseGameEvent ev)
    {
        if (m_curState != null)
        {
            // Pause is ignored in progress 1, 6, 7 and 8. Among the phases defined here, that
            // leaves the timed phases 2 to 5, whose object is then deactivated.
            if (m_data.progress == 7 || m_data.progress == 6 || m_data.progress == 1 || m_data.progress == 8)
            {
                return;
            }
            SetActive(m_curState, false);
            m_data.isPaused = true;
            CurrentProgress content = default;
            content.curProgress = m_data.progress;
            content.isPaused = m_data.isPaused;
            PostProto(ProtoDef.CurGameProgressAck, content, 105);
        }
    }

    private void OnResumeGame(ResumeGameEvent ev)
    {
        // Resume has no progress check: it reactivates any current phase and broadcasts the
        // unpaused state, even if no pause came first.
        if (m_curState != null)
        {
            SetActive(m_curState, true);
            m_data.isPaused = false;
            CurrentProgress content = default;
            content.curProgress = m_data.progress;
            content.isPaused = m_data.isPaused;
            PostProto(ProtoDef.CurGameProgressAck, content, 105);
        }
    }

    private void OnJudgeWinDirectly(GameJudgeWinDirectEvent ev)
    {
        // Acts only during battle, progress 5. teamId 1 zeroes every robot 11–18 and makes red
        // win, 2 zeroes 1–8 and makes blue win, and 3 zeroes both sides for a tie. Any other
        // teamId changes neither HP nor Winner but still moves to validation.
        if (m_data.progress != 5)
        {
            return;
        }
        int teamId = ev.teamId;
        if (teamId == 1)
        {
            for (int i = 11; i <= 18; i++)
            {
                m_data.robots[i].curhp = 0;
            }
            m_data.Winner = Winner.RED;
            m_data.WinReason = "裁判直接判胜";
        }
        else if (teamId == 2)
        {
            for (int i = 1; i <= 8; i++)
            {
                m_data.robots[i].curhp = 0;
            }
            m_data.Winner = Winner.BLUE;
            m_data.WinReason = "裁判直接判胜";
        }
        else if (teamId == 3)
        {
            for (int i = 11; i <= 18; i++)
            {
                m_data.robots[i].curhp = 0;
            }
            for (int i = 1; i <= 8; i++)
            {
                m_data.robots[i].curhp = 0;
            }
            m_data.Winner = Winner.TIE;
            m_data.WinReason = "裁判直接判胜";
        }
        // Passing true makes the validate state keep this Winner instead of running the configured
        // rules.
        SetState(typeof(BattleValidateState), true);
    }

    private void OnRobotDeath(RobotDeathEvent ev)
    {
        int id = ev.userid;
        // Deaths end the battle early only in progress 5 and only under in-game condition 1 or 2;
        // every other condition value ignores them.
        if (m_data.progress != 5)
        {
            return;
        }
        // Under condition 1, only the death of robot 8 or 18 ends the battle.
        if (ServerProgressConfig.ConditionTimeNotOver == 1)
        {
            if (id == 8 || id == 18)
            {
                SetState(typeof(BattleValidateState), false);
            }
            return;
        }
        if (ServerProgressConfig.ConditionTimeNotOver != 2)
        {
            return;
        }
        // Under condition 2, the dead robot's side is checked over ids 1–7 or 11–17, and 8 and 18
        // are ignored. The battle ends once every robot on that side has curhp at or below zero.
        // For example, id 3 dies while 1, 2 and 4–7 are already at 0.
        bool flag = true;
        if (id >= 1 && id <= 7)
        {
            for (int i = 1; i <= 7; i++)
            {
                if (m_data.robots[i].curhp > 0)
                {
                    flag = false;
                    break;
                }
            }
            if (flag)
            {
                SetState(typeof(BattleValidateState), false);
            }
        }
        else
        {
            if (id < 11 || id > 17)
            {
                return;
            }
            for (int i = 11; i <= 17; i++)
            {
                if (m_data.robots[i].curhp > 0)
                {
                    flag = false;
                    break;
                }
            }
            if (flag)
            {
                SetState(typeof(BattleValidateState), false);
            }
        }
    }

    public override void Update()
    {
    }

    /// <summary>
    /// The old phase is destroyed before the new one is built. The new constructor writes
    /// m_data.progress, so the notifications that follow carry the new phase's number. arryParas is
    /// passed to the constructor, so BattleValidateState must be given its bool.
    /// </summary>
    public void SetState(Type type, params object[] arryParas)
    {
        if (m_curState != null)
        {
            Destroy(m_curState);
        }
        m_curState = (Activator.CreateInstance(type, arryParas) as ProgressBaseState);
        NotifyGameProgressEvent ev = new NotifyGameProgressEvent();
        ev.progress = m_data.progress;
        SendEvent(ev);
        CurrentProgress content = default;
        content.curProgress = m_data.progress;
        content.isPaused = m_data.isPaused;
        PostProto(ProtoDef.CurGameProgressAck, content, 105);
        Shell.LogWarning("Post Game Progress");
        Shell.LogWarning("GameProgress State : {0}", m_curState);
    }
}
