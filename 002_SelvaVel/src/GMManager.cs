/*
 * Runs game-master text commands that arrive over the network. A GMCommand payload is decoded as
 * UTF-8, cut at its first NUL and split on single spaces. The first word, lower-cased, picks a
 * handler from a table that Start fills, and the whole array of words goes to that handler, which
 * parses its arguments with int.Parse or float.Parse. Handlers act through the robot, data,
 * environment and game-progress managers, post game events, or start a SimulateHit that Update
 * advances every frame until it ends. Start must run before any command arrives, because it
 * creates the table and the manager references.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Diagnostics;

public class GMManager : GameServiceObject
{
    private static GMManager m_instance;

    public static GMManager Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new GMManager();
            }
            return m_instance;
        }
    }
    private RobotManager m_robotMgr;

    private SimulateHit m_simulateHit;
    private DataManager m_dataMgr;

    /// <summary>
    /// Maps lower-case command words to handlers; each entry is an Action&lt;string[]&gt; that
    /// receives the whole split command, with the command word at index 0.
    /// </summary>
    private Dictionary<string, Delegate> m_gmDic;
    private GMManager()
    {

    }

    public override void Start()
    {
        AddEvent(ProtoDef.GMCommand, OnGMCommand);
        m_robotMgr = RobotManager.Instance;
        m_dataMgr = DataManager.Instance;
        // Dictionary.Add throws on a repeated key, so each command word can be registered only
        // once.
        m_gmDic = new Dictionary<string, Delegate>();
        m_gmDic.Add("-kill", new Action<string[]>(KillRobotDel));
        m_gmDic.Add("-killall", new Action<string[]>(KillAllRobotDel));
        m_gmDic.Add("-reset", new Action<string[]>(ReSetRobotDel));
        m_gmDic.Add("-resetall", new Action<string[]>(ReSetAllRobotDel));
        m_gmDic.Add("-resurgence", new Action<string[]>(Resurgence));
        m_gmDic.Add("-find", new Action<string[]>(FindRobotDel));
        m_gmDic.Add("-findall", new Action<string[]>(FindAllRobot));
        m_gmDic.Add("-kickrobot", new Action<string[]>(KickRobotDel));


        m_gmDic.Add("-kickallrobot", new Action<string[]>(KickAllRobotDel));
        m_gmDic.Add("-kickclient", new Action<string[]>(KickClient));
        m_gmDic.Add("-kickallclient", new Action<string[]>(KickAllClient));
        m_gmDic.Add("-addbuff", new Action<string[]>(AddBuffToRobotDel));
        m_gmDic.Add("-rmbuff", new Action<string[]>(RemoveBuffToRobotDel));
        m_gmDic.Add("-clearbuff", new Action<string[]>(RemoveAllBuffToRobotDel));
        m_gmDic.Add("-hitsmall", new Action<string[]>(StartSimulateHitDel));
        m_gmDic.Add("-hitbig", new Action<string[]>(StartSimulateBigHitDel));
        m_gmDic.Add("-query", new Action<string[]>(QueryRobotInfo));
        m_gmDic.Add("-queryall", new Action<string[]>(QueryAllRobotInfo));
        m_gmDic.Add("-upgrade", new Action<string[]>(OnRobotUpgrade));
        m_gmDic.Add("-free", new Action<string[]>(FreeGame));
        m_gmDic.Add("-pre", new Action<string[]>(PrepareGame));
        m_gmDic.Add("-check", new Action<string[]>(SelfCheckGame));
        m_gmDic.Add("-start", new Action<string[]>(StartGame));
        m_gmDic.Add("-pause", new Action<string[]>(PauseGame));
        m_gmDic.Add("-resume", new Action<string[]>(ResumeGame));
        m_gmDic.Add("-battle", new Action<string[]>(StartBattle));
        m_gmDic.Add("-validate", new Action<string[]>(ValidateGame));
        m_gmDic.Add("-win", new Action<string[]>(JudgeWinDirect));
        m_gmDic.Add("-warning", new Action<string[]>(Warning));
        m_gmDic.Add("-sendmsgtoall", new Action<string[]>(SendMsgToAll));
        m_gmDic.Add("-sendmsgtoteam", new Action<string[]>(SendMsgToTeam));
        m_gmDic.Add("-sendmsgtoclient", new Action<string[]>(SendMsgToClient));
        m_gmDic.Add("-magzine", new Action<string[]>(Magazine));
        m_gmDic.Add("-rune", new Action<string[]>(Rune));
        m_gmDic.Add("-basedev", new Action<string[]>(BaseDevControl));
        m_gmDic.Add("-mode", new Action<string[]>(OnGameMode));
        m_gmDic.Add("-winmode", new Action<string[]>(OnGameWinMode));
        m_gmDic.Add("-down", new Action<string[]>(OnTestDownDelay));
        m_gmDic.Add("-up", new Action<string[]>(OnTestUpDelay));
        m_gmDic.Add("-resetround", new Action<string[]>(OnResetRound));
    }

    /// <summary>
    /// Advances the running hit simulation by one frame; with no simulation running this does
    /// nothing.
    /// </summary>
    public override void Update()
    {
        if (m_simulateHit != null)
        {
            m_simulateHit.Update();
        }
    }

    private void OnGMCommand(RecvProtoEvent ev)
    {
        GameMangerCommand cmd = ev.proto as GameMangerCommand;
        // The payload may carry NUL padding after the text; ParseCommand strips it.
        string strCmd = Encoding.UTF8.GetString(cmd.cmd);
        ParseCommand(strCmd);
    }

    private void ParseCommand(string strcmd)
    {
        // Text from the first NUL on is dropped, so "-kill 3\0\0" becomes "-kill 3"; a NUL at
        // index 0 leaves the string unchanged.
        int nullindex = strcmd.IndexOf('\0');
        if (nullindex > 0)
            strcmd = strcmd.Substring(0, nullindex);

        // Splitting on a single space keeps empty entries: "-kill  3" with two spaces gives an
        // empty string at index 1, int.Parse throws, and ExcuteCommand logs the error.
        string[] commands = strcmd.Split(' ');
        ExcuteCommand(commands);
    }

    private void ExcuteCommand(params string[] paramArr)
    {
        // Matching ignores case because every registered key is lower-case; an unknown word is
        // dropped without a log.
        var key = paramArr[0].ToLower();
        if (m_gmDic.ContainsKey(key))
        {
            Delegate handler = m_gmDic[key];
            if (handler != null)
            {
                try
                {
                    // DynamicInvoke wraps anything the handler throws, such as a FormatException
                    // from int.Parse, in a TargetInvocationException, so the cause is read from
                    // InnerException.
                    handler.DynamicInvoke(new object[] { paramArr });
                }
                catch (Exception e)
                {
                    Shell.LogError("错误原因 : " + e.InnerException.Message);
                    Shell.LogError(e.InnerException.StackTrace);
                }
            }
        }
    }

    /// <summary>
    /// 杀死机器人
    /// </summary>
    private void KillRobotDel(string[] paramArr)
    {
        if (paramArr.Length < 2)
            return;
        int robotID = int.Parse(paramArr[1]);

        // Only ids 0 to 19 are accepted, and an empty slot in the robots array is skipped.
        if (robotID < 0 || robotID >= 20)
            return;

        Robot robot = m_robotMgr.robots[robotID];
        if (robot == null)
            return;

        robot.Proc_ServerKill();
    }

    /// <summary>
    /// 杀死所有机器人
    /// </summary>
    private void KillAllRobotDel(string[] paramArr)
    {
        // Every non-null slot in the robots array is killed, however long the array is.
        int len = m_robotMgr.robots.Length;
        for (int i = 0; i < len; i++)
        {
            Robot robot = m_robotMgr.robots[i];
            if (robot == null)
                continue;

            robot.Proc_ServerKill();
        }
    }

    /// <summary>
    /// 从新初始化机器人
    /// </summary>
    private void ReSetRobotDel(string[] paramArr)
    {
        if (paramArr.Length < 2)
            return;
        int robotID = int.Parse(paramArr[1]);
        m_robotMgr.InitRobotByID(robotID);
    }

    /// <summary>
    /// 重置所有机器人
    /// </summary>
    private void ReSetAllRobotDel(string[] paramArr)
    {
        m_robotMgr.InitRobots();
    }

    /// <summary>
    /// 机器人复活
    /// </summary>
    private void Resurgence(string[] paramArr)
    {
        if (paramArr.Length < 2) return;
        int robotID = int.Parse(paramArr[1]);
        if (robotID < 0 || robotID >= 20 || m_robotMgr.robots[robotID] == null)
            return;

        // A robot whose death sub-state is 8 is not revived and only the warning is logged; a
        // robot in any other state goes to Resurgence.
        if(m_robotMgr.robots[robotID].m_rdata.m_robotStateMachine.DEATHSUBSTATE == 8)
        {
            Shell.LogWarning("服务器杀死，不予复活!");
        }
        else
        {
            m_robotMgr.robots[robotID].Resurgence();
        }
    }

    /// <summary>
    /// 搜索机器人
    /// </summary>
    private void FindRobotDel(string[] paramArr)
    {
        if (paramArr.Length < 2)
            return;
        int robotID = int.Parse(paramArr[1]);
        m_robotMgr.FindRobot(robotID);
    }

    /// <summary>
    /// 搜索全部机器人
    /// </summary>
    private void FindAllRobot(string[] paramArr)
    {
        // With exactly one argument, "red" or "blue" searches that team and any other word does
        // nothing; with no argument, or with two or more, all robots are searched.
        if (paramArr.Length == 2)
        {
            if (string.Equals(paramArr[1], "red"))
                m_robotMgr.FindRobot((int)UtilityDefine.RobotIDRange.redTeam);
            else if (string.Equals(paramArr[1], "blue"))
                m_robotMgr.FindRobot((int)UtilityDefine.RobotIDRange.blueTeam);
        }
        else
        {
            if (paramArr.Length < 1)
                return;
            m_robotMgr.FindRobot((int)UtilityDefine.RobotIDRange.allRobot);
        }
    }

    /// <summary>
    /// 踢走机器人
    /// </summary>
    private void KickRobotDel(string[] paramArr)
    {
        if (paramArr.Length < 2)
            return;
        int robotID = int.Parse(paramArr[1]);
        m_robotMgr.KickRobot(robotID);
    }

    /// <summary>
    /// 踢走全部机器人
    /// </summary>
    private void KickAllRobotDel(string[] paramArr)
    {
        m_robotMgr.KickRobot((int)UtilityDefine.RobotIDRange.allRobot);
    }

    /// <summary>
    /// 踢走客户端
    /// </summary>
    private void KickClient(string[] paramArr)
    {
        if (paramArr.Length < 2)
        {
            return;
        }
        int clientID = int.Parse(paramArr[1]);
        m_robotMgr.KickClient(clientID);
    }

    /// <summary>
    /// 踢走所有客户端
    /// </summary>
    private void KickAllClient(string[] paramArr)
    {
        m_robotMgr.KickClient((int)UtilityDefine.ClientIDRange.all);
    }

    /// <summary>
    /// 添加Buff
    /// </summary>
    private void AddBuffToRobotDel(string[] paramArr)
    {
        if (paramArr.Length < 3)
        {
            return;
        }
        int robotID = int.Parse(paramArr[1]);
        int buffType = int.Parse(paramArr[2]);
        // The values go through as parsed integers: "-addbuff 3 5" adds buff type 5 to robot 3.
        m_robotMgr.AddBuffInTop(robotID, buffType);
    }

    /// <summary>
    /// 移除Buff
    /// </summary>
    private void RemoveBuffToRobotDel(string[] paramArr)
    {
        if (paramArr.Length < 3)
        {
            return;
        }
        int robotID = int.Parse(paramArr[1]);
        int buffType = int.Parse(paramArr[2]);
        m_robotMgr.RemoveBuffInTop(robotID, buffType);
    }

    /// <summary>
    /// 清除全部Buff
    /// </summary>
    private void RemoveAllBuffToRobotDel(string[] paramArr)
    {
        if (paramArr.Length < 2)
        {
            return;
        }
        int robotID = int.Parse(paramArr[1]);
        m_robotMgr.ClearBuffInTop(robotID);
    }

    /// <summary>
    /// 开始模拟受击(装甲板)
    /// </summary>
    private void StartSimulateHitDel(string[] paramArr)
    {
        if (paramArr.Length < 3)
            return;
        int robotID = int.Parse(paramArr[1]);
        int hitNum = int.Parse(paramArr[2]);
        // Small hits pass hit type 1 and big hits pass 2; "-hitsmall 3 10" simulates ten hits on
        // robot 3 and replaces any simulation already running.
        StartSimulateHit(1, robotID, hitNum);
    }

    /// <summary>
    /// 开始模拟受击(超级枪管)
    /// </summary>
    private void StartSimulateBigHitDel(string[] paramArr)
    {
        if (paramArr.Length < 3)
            return;
        int robotID = int.Parse(paramArr[1]);
        int hitNum = int.Parse(paramArr[2]);
        StartSimulateHit(2, robotID, hitNum);
    }

    /// <summary>
    /// 查询机器人信息
    /// </summary>
    private void QueryRobotInfo(string[] paramArr)
    {
        if (paramArr.Length < 2)
        {
            return;
        }
        int robotID = int.Parse(paramArr[1]);
        m_robotMgr.OnQueryRobotInfo(robotID);
    }

    /// <summary>
    /// 查询全部机器人信息
    /// </summary>
    private void QueryAllRobotInfo(string[] paramArr)
    {
        Shell.LogWarning("GMCommand : QueryAllRobotInfo");
        m_robotMgr.OnQueryRobotInfo((int)UtilityDefine.RobotIDRange.allRobot);
    }

    /// <summary>
    /// 对机器人升级
    /// </summary>
    private void OnRobotUpgrade(string[] paramArr)
    {
        if (paramArr.Length < 3)
        {
            return;
        }
        int robotID = int.Parse(paramArr[1]);
        int exp = int.Parse(paramArr[2]);
        m_robotMgr.robots[robotID].AddExp(exp);
    }

    /// <summary>
    /// 重置机器人
    /// </summary>
    private void ResetRobots()
    {
        // Same call as -resetall; FreeGame uses it before returning to the free state.
        m_robotMgr.InitRobots();
    }

    /// <summary>
    /// 自由状态
    /// </summary>
    private void FreeGame(string[] paramArr)
    {
        // Robots are reinitialised before the progress state changes.
        ResetRobots();
        GameProgress.Instance.SetState(typeof(FreeState));
    }

    /// <summary>
    /// 赛前准备
    /// </summary>
    private void PrepareGame(string[] paramArr)
    {
        GameProgress.Instance.SetState(typeof(PrepareState));
    }

    /// <summary>
    /// 设备检查
    /// </summary>
    private void SelfCheckGame(string[] paramArr)
    {
        GameProgress.Instance.SetState(typeof(SelfcheckState));
    }

    /// <summary>
    /// 开始的冰冻阶段
    /// </summary>
    private void StartGame(string[] paramArr)
    {
        GameProgress.Instance.SetState(typeof(FreezeState));
    }

    /// <summary>
    /// 暂停游戏
    /// </summary>
    private void PauseGame(string[] paramArr)
    {
        // Pause and resume are sent as events instead of calling GameProgress.SetState as the
        // other phase commands do.
        PauseGameEvent ev = new PauseGameEvent();
        SendEvent(ev);
    }

    /// <summary>
    /// 恢复游戏(游戏继续)
    /// </summary>
    private void ResumeGame(string[] paramArr)
    {
        ResumeGameEvent ev = new ResumeGameEvent();
        SendEvent(ev);
    }

    /// <summary>
    /// 开始游戏
    /// </summary>
    private void StartBattle(string[] paramArr)
    {
        GameProgress.Instance.SetState(typeof(BattleState));
    }

    /// <summary>
    /// 裁判确认结果
    /// </summary>
    private void ValidateGame(string[] paramArr)
    {
        // The validate state is entered with a single argument, false.
        GameProgress.Instance.SetState(typeof(BattleValidateState), new object[] { false });
    }

    /// <summary>
    /// 直接判分
    /// </summary>
    private void JudgeWinDirect(string[] paramArr)
    {
        if (paramArr.Length < 2)
            return;
        GameJudgeWinDirectEvent ev = new GameJudgeWinDirectEvent();
        ev.teamId = int.Parse(paramArr[1]);

        // A team id outside 1 to 3 throws; ExcuteCommand logs the exception and no event is
        // posted.
        if (ev.teamId < 1 || ev.teamId > 3)
        {
            throw new Exception("比赛获胜类型有误");
        }

        // The event reaches the Game service only when the game mode is not 2.
        if (m_dataMgr.GameMode == 2)
        {
            //ICRA比赛模式无法直接判胜
            Shell.LogError("ICRA比赛模式无法直接判胜");
        }
        else
        {
            PostEvent(ServiceID.Game, ev);
        }
    }

    /// <summary>
    /// 警告指令
    /// </summary>
    private void Warning(string[] paramArr)
    {
        if (paramArr.Length < 3)
            return;
        string team = paramArr[1];
        int level = int.Parse(paramArr[2]);

        // The team must be exactly "red" or "blue" in lower case; any other word is ignored
        // without a log.
        if (team != "red" && team != "blue")
            return;

        Shell.LogWarning("Wanning Team:{0}, Level:{1}", team, level);
        RobotManager.Instance.Proc_OnWarning(team, level);
    }

    /// <summary>
    /// 向所有人发送裁判系统消息
    /// </summary>
    private void SendMsgToAll(string[] paramArr)
    {
        if (paramArr.Length < 2)
        {
            return;
        }
        // Only one word is sent because the command was split on spaces: "-sendmsgtoall hello
        // world" sends "hello".
        string msg = paramArr[1];
        m_robotMgr.SendJudgeMsg(UserID.ROBOTS_ALL, msg);
    }

    /// <summary>
    /// 向指定队伍发送裁判系统消息
    /// </summary>
    private void SendMsgToTeam(string[] paramArr)
    {
        if (paramArr.Length < 3)
        {
            return;
        }
        int teamID = int.Parse(paramArr[1]);
        // As with the message to all, only the single word at index 2 is sent.
        string msg = paramArr[2];

        // A team id other than the red or blue colour value is ignored.
        if (teamID == (int)RobotColor.Red)
            m_robotMgr.SendJudgeMsg(UserID.ROBOTS_RED_ALL, msg);
        else if (teamID == (int)RobotColor.Blue)
            m_robotMgr.SendJudgeMsg(UserID.ROBOTS_BLUE_ALL, msg);
    }


    /// <summary>
    /// 向指定客户端发送裁判系统消息
    /// </summary>
    private void SendMsgToClient(string[] paramArr)
    {
        if (paramArr.Length < 3)
        {
            return;
        }
        int clientID = int.Parse(paramArr[1]);
        // The client id goes to SendJudgeMsg unchecked, and only the word at index 2 is sent.
        string msg = paramArr[2];

        m_robotMgr.SendJudgeMsg(clientID, msg);
    }

    /// <summary>
    /// 增加弹仓显示
    /// </summary>
    private void Magazine(string[] paramArr)
    {
        if (paramArr.Length < 3)
        {
            return;
        }
        string team = paramArr[1];
        int bulletNumber = int.Parse(paramArr[2]);
        // "red" adds to magazine1 and "blue" to magazine2; any other word does nothing.
        if (team == "red")
        {
            EnvManager.Instance.magazine1.ManualAddBullet(bulletNumber);
        }
        else if (team == "blue")
        {
            EnvManager.Instance.magazine2.ManualAddBullet(bulletNumber);
        }
    }

    /// <summary>
    /// 符文控制
    /// </summary>
    private void Rune(string[] paramArr)
    {
        if (paramArr.Length < 3)
        {
            return;
        }
        int id = int.Parse(paramArr[1]);
        int state = int.Parse(paramArr[2]);
        // The id is matched against the rune colour values: red drives AttackRune1 and blue
        // AttackRune2, and the state number passes through unchanged.
        if(id == (int)UtilityDefine.RuneColorID.red)
        {
            EnvManager.Instance.AttackRune1.SetStateById(state);
        }
        else if(id == (int)UtilityDefine.RuneColorID.blue)
        {
            EnvManager.Instance.AttackRune2.SetStateById(state);
        }
    }

    /// <summary>
    /// 基地设备控制
    /// </summary>
    private void BaseDevControl(string[] paramArr)
    {
        if (paramArr.Length < 3)
        {
            return;
        }
        
        int id = int.Parse(paramArr[1]);
        int state = int.Parse(paramArr[2]);
        // The rune colour values also pick the base device: red is baseRoboDev1 and blue is
        // baseRoboDev2.
        if(id == (int)UtilityDefine.RuneColorID.red)
        {
            // In C#'s default unchecked context the byte cast keeps only the low eight bits, so
            // state 257 arrives as 1.
            EnvManager.Instance.baseRoboDev1.setBaseDevStatus((byte)state);
        }
        else if (id == (int)UtilityDefine.RuneColorID.blue)
        {
            EnvManager.Instance.baseRoboDev2.setBaseDevStatus((byte)state);
        }
    }

    /// <summary>
    /// 游戏模式切换
    /// </summary>
    private void OnGameMode(string[] paramArr)
    {
        if (paramArr.Length < 2) return;

        int mode = int.Parse(paramArr[1]);
        // The switch is refused if the mode is unchanged, outside 1 to 6, or the game is not in
        // the free phase.
        if (mode == m_dataMgr.GameMode)
            return;

        if (mode < 1 || mode > 6)
            return;

        if (m_dataMgr.progress != GameProgressType.FREE)
            return;

        m_dataMgr.GameMode = mode;
        // The new mode is written to configuration before CloseServer runs, because nothing after
        // that call executes.
        ConfigManager.Instance.WriteGameMode(mode);

        Shell.LogSuc("赛制切换成功： " + mode);
        CloseServer();
    }

    private void CloseServer()
    {
        // Process.Kill ends the server at once, so no later code or cleanup in this process runs.
        Process.GetCurrentProcess().Kill();
    }

    /// <summary>
    /// 游戏胜利判定模式切换
    /// </summary>
    private void OnGameWinMode(string[] paramArr)
    {
        if (paramArr.Length < 2) return;
        int winMode = int.Parse(paramArr[1]);
    }

    /// <summary>
    /// 开始模拟机器人受击
    /// </summary>
    public void StartSimulateHit(int HitType, int robotID, int hitNum)
    {
        // Only one simulation runs at a time: a running one is ended, and its OnDestroy log
        // printed, before the new one is created and started.
        if (m_simulateHit != null)
            EndSimulateHit();
        m_simulateHit = new SimulateHit(HitType, robotID, hitNum);
        m_simulateHit.Start();
    }

    /// <summary>
    /// 结束模拟机器人受击
    /// </summary>
    public void EndSimulateHit()
    {
        // With no simulation running this does nothing; SimulateHit calls it itself when hp
        // reaches 0 or its hit count runs out.
        if (m_simulateHit != null)
        {
            m_simulateHit.OnDestroy();
            m_simulateHit = null;
        }
    }

    private void OnTestDownDelay(string[] paramArr)
    {
        if (paramArr.Length < 3) return;
        int id = int.Parse(paramArr[1]);
        // float.Parse follows the current culture's decimal separator, and the seconds are
        // truncated to whole milliseconds: 1.25 becomes 1250 and 0.0005 becomes 0.
        float delaySec = float.Parse(paramArr[2]);
        TestTimeDelayManager.Instance.StartDownTestDelay(id, (int)(delaySec * 1000));
    }
    private void OnTestUpDelay(string[] paramArr)
    {
        if (paramArr.Length < 3) return;
        int id = int.Parse(paramArr[1]);
        float delaySec = float.Parse(paramArr[2]);
        TestTimeDelayManager.Instance.StartUpTestDelay(id, (int)(delaySec * 1000));
    }

    private void OnResetRound(string[] paramArr)
    {
        // Only the round counter, which goes back to 1, and the scores in teamInfo entries 0 and 1
        // are reset here.
        m_dataMgr.currentRound = 1;
        m_dataMgr.teamInfo[0].score = 0;
        m_dataMgr.teamInfo[1].score = 0;
    }
}
