/*
 * Settles a finished battle. The constructor enters progress 6 and logs each robot's bullet and
 * golf totals, Start asks the record service for hit values, and the reply handler drives the
 * rest. That handler stores the hit totals and picks the winner unless a referee already decided
 * it. It then updates score, round and duration, sends a game summary to the record service, and
 * sends a full result packet and a finish notice as protocol messages. Robot slots are ids 1–8 for
 * red and 11–18 for blue, with 8 and 18 compared as each side's base.
 */
using System;
using System.Text;

public class BattleValidateState : ProgressBaseState
{
    private bool m_judge = false;

    /// <summary>
    /// bJudge is true when a referee decision has already set the winner, and it makes
    /// GameResultAccount skip rule-based settlement. The reply handler is registered here, before
    /// Start posts the request, so it is in place when the answer comes back.
    /// </summary>
    public BattleValidateState(bool bJudge)
    {
        m_data.progress = 6;
        m_data.isPaused = false;
        m_judge = bJudge;
        AddEvent(EventDef.RobotsHitValAck, OnRobotsHitValAck);
        // Only ids 1–8 and 11–18 are logged, and the loops index m_data.robots directly, so each
        // of those slots must be filled.
        for (int i = 1; i <= 8; i++)
        {
            Shell.LogInfo("机器人[" + i + "] bullet sum:" + m_data.robots[i].bulletSum);
        }
        for (int i = 11; i <= 18; i++)
        {
            Shell.LogInfo("机器人[" + i + "] bullet sum:" + m_data.robots[i].bulletSum);
        }
        for (int i = 1; i <= 8; i++)
        {
            Shell.LogInfo("机器人[" + i + "] golf sum:" + m_data.robots[i].golfSum);
        }
        for (int i = 11; i <= 18; i++)
        {
            Shell.LogInfo("机器人[" + i + "] golf sum:" + m_data.robots[i].golfSum);
        }
    }

    public override void Start()
    {
        // The reply arrives as RobotsHitValAck and is handled by OnRobotsHitValAck; no result is
        // computed until then.
        RobotsHitValReqEvent ev = new RobotsHitValReqEvent(101);
        PostEvent(ServiceID.Record, ev);
    }

    public override void OnDestroy()
    {
        // Unregistering stops a destroyed validate state from reacting to a late reply.
        RemoveEvent(EventDef.RobotsHitValAck, OnRobotsHitValAck);
        base.OnDestroy();
        Shell.LogSuc("Validate state 成功释放");
    }

    private void OnRobotsHitValAck(RobotsHitValAckEvent ev)
    {
        // The hit totals are stored before settlement because the timeout rule that breaks a base
        // tie by total hits reads RedHits and BlueHits from the shared data.
        m_data.RedHits = ev.RedHits;
        m_data.BlueHits = ev.BlueHits;
        m_data.EachOneBeHitedVals = ev.EachOneBeHitedVals;
        GameResultAccount();
        Shell.LogSuc("比赛结果获胜方 " + m_data.Winner);
        Shell.LogSuc("获胜原因 " + m_data.WinReason);
        // Both sends come after GameResultAccount, so they carry this game's winner and its
        // updated score and round.
        SendGameInfoDataToRecordServive();
        SendGameResultInfo(ev.EachOneBeHitedVals, ev.RedHits, ev.BlueHits);
    }

    private void SendGameResultInfo(float[] _eachOneBeHits, float _redHits, float _blueHits)
    {
        // Strings go into fixed buffers as UTF-8 with zero padding: the reason into 512 bytes and
        // the start time into 64. A longer string makes Array.Copy throw.
        ResultDataInfo data = new ResultDataInfo();
        data.gameOrder = 1;
        byte[] str1 = Encoding.UTF8.GetBytes(m_data.WinReason);
        data.gameOverReason = new byte[512];
        Array.Copy(str1, 0, data.gameOverReason, 0, str1.Length);
        byte[] str2 = Encoding.UTF8.GetBytes(m_data.gameStartTime);
        data.startTime = new byte[64];
        Array.Copy(str2, 0, data.startTime, 0, str2.Length);
        data.GameID = m_data.game_id;
        data.durationTime = m_data.gameLast;
        data.winner = (byte)m_data.Winner;
        data.ScoreRed = m_data.teamInfo[0].score;
        data.redCurrentHP = m_data.teamInfo[0].currentHP;
        data.redTotalHP = m_data.teamInfo[0].totalHP;
        data.redWarning1 = m_data.teamInfo[0].warning1Count;
        data.redWarning2 = m_data.teamInfo[0].warning2Count;
        data.ScoreBlue = m_data.teamInfo[1].score;
        data.blueCurrentHP = m_data.teamInfo[1].currentHP;
        data.blueTotalHP = m_data.teamInfo[1].totalHP;
        data.blueWarning1 = m_data.teamInfo[1].warning1Count;
        data.blueWarning2 = m_data.teamInfo[1].warning2Count;
        data.redHits = (int)_redHits;
        data.blueHits = (int)_blueHits;
        // Twenty slots are allocated and zeroed, but only 1–8 and 11–18 are filled and the rest
        // stay default. _eachOneBeHits must therefore have at least 19 entries. Hit values are
        // truncated to int, so 3.9 becomes 3.
        data.RobotsInfo = new RobotDataInfo[20];
        for (int i = 0; i <= 19; i++)
        {
            data.RobotsInfo[i] = default;
        }
        for (int i = 1; i <= 8; i++)
        {
            data.RobotsInfo[i].RobotID = m_data.robots[i].id;
            data.RobotsInfo[i].RobotType = m_data.robots[i].type;
            data.RobotsInfo[i].MaxHP = m_data.robots[i].fixHp;
            data.RobotsInfo[i].CurHP = m_data.robots[i].curhp;
            data.RobotsInfo[i].isConnected = m_data.robots[i].m_robotStateMachine.JOINSTATE;
            data.RobotsInfo[i].deadReason = m_data.robots[i].deadReason;
            data.RobotsInfo[i].behitedVal = (int)_eachOneBeHits[i];
        }
        for (int i = 11; i <= 18; i++)
        {
            data.RobotsInfo[i].RobotID = m_data.robots[i].id;
            data.RobotsInfo[i].RobotType = m_data.robots[i].type;
            data.RobotsInfo[i].MaxHP = m_data.robots[i].fixHp;
            data.RobotsInfo[i].CurHP = m_data.robots[i].curhp;
            data.RobotsInfo[i].isConnected = m_data.robots[i].m_robotStateMachine.JOINSTATE;
            data.RobotsInfo[i].deadReason = m_data.robots[i].deadReason;
            data.RobotsInfo[i].behitedVal = (int)_eachOneBeHits[i];
        }
        // The result packet is posted before the finish notice.
        PostProto(ProtoDef.ResultDataAck, data, 105);
        PostProto(ProtoDef.GameFinish, null, 66);
        Shell.LogSuc("结算饼状图已从服务器发送");
    }

    /// <summary>
    /// Without a referee decision, BattleAccount chooses Winner; with one, the Winner set earlier
    /// stands. A tie adds no score to either team, and the round counter always advances.
    /// </summary>
    public void GameResultAccount()
    {
        if (!m_judge)
        {
            BattleAccount();
        }
        switch (m_data.Winner)
        {
            case Winner.RED:
                m_data.teamInfo[0].score++;
                break;
            case Winner.BLUE:
                m_data.teamInfo[1].score++;
                break;
        }
        m_data.currentRound++;
        // Duration is the wall-clock seconds since the start time string written when the battle
        // began, truncated. For example, a start of 10:00:00 and a current time of 10:03:05.7 give
        // 185. Unlike passTime, this span includes any pauses.
        if (m_data.gameStartTime != null)
        {
            DateTime dtStart = Convert.ToDateTime(m_data.gameStartTime);
            TimeSpan timeSpan = DateTime.Now - dtStart;
            m_data.gameLast = (int)timeSpan.TotalSeconds;
        }
    }

    private void SendGameInfoDataToRecordServive()
    {
        // game_duration is passTime truncated, which is the battle clock last written before this
        // state, not the wall-clock gameLast.
        GameInfoDataReqEvent ev = new GameInfoDataReqEvent(104);
        ev.gameInfoData.game_id = m_data.game_id;
        ev.gameInfoData.webID = m_data.webID;
        ev.gameInfoData.startTime = m_data.gameStartTime;
        ev.gameInfoData.stage = m_data.stage;
        ev.gameInfoData.round = m_data.currentRound;
        ev.gameInfoData.red_team_id = m_data.teamInfo[0].team_id;
        ev.gameInfoData.red_team_name = m_data.teamInfo[0].team_name;
        ev.gameInfoData.red_team_draw = m_data.teamInfo[0].team_draw;
        ev.gameInfoData.red_emblem = m_data.teamInfo[0].emblem;
        ev.gameInfoData.red_college_name = m_data.teamInfo[0].college_name;
        ev.gameInfoData.red_college_logo = m_data.teamInfo[0].college_logo;
        ev.gameInfoData.red_score = m_data.teamInfo[0].score;
        ev.gameInfoData.blue_team_id = m_data.teamInfo[1].team_id;
        ev.gameInfoData.blue_team_name = m_data.teamInfo[1].team_name;
        ev.gameInfoData.blue_team_draw = m_data.teamInfo[1].team_draw;
        ev.gameInfoData.blue_emblem = m_data.teamInfo[1].emblem;
        ev.gameInfoData.blue_college_name = m_data.teamInfo[1].college_name;
        ev.gameInfoData.blue_college_logo = m_data.teamInfo[1].college_logo;
        ev.gameInfoData.blue_score = m_data.teamInfo[1].score;
        ev.gameInfoData.winner_team = m_data.Winner;
        ev.gameInfoData.win_reason = m_data.WinReason;
        ev.gameInfoData.game_duration = (int)m_data.passTime;
        PostEvent(ServiceID.Record, ev);
    }

    /// <summary>
    /// The rule depends on whether time ran out. When leftTime is 0 or less it uses timeout code 3,
    /// 4 or 5; otherwise it uses in-game code 1 or 2. WinReason is the BattleCondition entry at
    /// that same code. In game mode 2, the total-HP rules also run ICRA scoring. For example, a
    /// base destroyed with 40 seconds left under ConditionTimeNotOver 1 uses
    /// ResultOfGamingAndBasePerish.
    /// </summary>
    private void BattleAccount()
    {
        BaseResultCondition result = null;
        if (m_data.leftTime <= 0)
        {
            switch (ServerProgressConfig.ConditionTimeOver)
            {
                case 3:
                    result = new ResultOfTimeOutAndBasePerish();
                    m_data.WinReason = ServerProgressConfig.BattleCondition[3];
                    break;
                case 4:
                    result = new ResultOfTimeOutAndAccordingTotal();
                    m_data.WinReason = ServerProgressConfig.BattleCondition[4];
                    if (m_data.GameMode == 2)
                    {
                        ICRAScoreAccount();
                    }
                    break;
                case 5:
                    result = new ResultOfTimeOutAndFirstBaseHpThenAllHits();
                    m_data.WinReason = ServerProgressConfig.BattleCondition[5];
                    break;
                default:
                    Shell.LogError("结算方式异常");
                    break;
            }
        }
        else
        {
            switch (ServerProgressConfig.ConditionTimeNotOver)
            {
                case 1:
                    result = new ResultOfGamingAndBasePerish();
                    m_data.WinReason = ServerProgressConfig.BattleCondition[1];
                    break;
                case 2:
                    result = new ResultOfGamingAndAccordingTotal();
                    m_data.WinReason = ServerProgressConfig.BattleCondition[2];
                    if (m_data.GameMode == 2)
                    {
                        ICRAScoreAccount();
                    }
                    break;
                default:
                    Shell.LogError("结算方式异常");
                    break;
            }
        }
        result.ExcCalculateGameResult();
        result = null;
    }

    /// <summary>
    /// Same comparison as ResultOfTimeOutAndBasePerish: base HP of 8 against 18 first, then the HP
    /// sum over ids 1–8 against 11–18.
    /// </summary>
    private void AccountMethod3()
    {
        if (m_data.robots[8].curhp > m_data.robots[18].curhp)
        {
            m_data.Winner = Winner.RED;
        }
        else if (m_data.robots[8].curhp < m_data.robots[18].curhp)
        {
            m_data.Winner = Winner.BLUE;
        }
        else
        {
            int teamOneAllHp = 0;
            int teamTwoAllHp = 0;
            for (int i = 1; i <= 8; i++)
            {
                teamOneAllHp += m_data.robots[i].curhp;
            }
            for (int j = 11; j <= 18; j++)
            {
                teamTwoAllHp += m_data.robots[j].curhp;
            }
            if (teamOneAllHp > teamTwoAllHp)
            {
                m_data.Winner = Winner.RED;
            }
            else if (teamOneAllHp < teamTwoAllHp)
            {
                m_data.Winner = Winner.BLUE;
            }
            else
            {
                m_data.Winner = Winner.TIE;
            }
        }
    }

    /// <summary>
    /// Same rule as ResultOfTimeOutAndAccordingTotal: the larger HP sum over 1–8 or 11–18 wins, and
    /// equal sums tie.
    /// </summary>
    private void AccountMethod4()
    {
        int teamOneAllHp = 0;
        int teamTwoAllHp = 0;
        for (int i = 1; i <= 8; i++)
        {
            teamOneAllHp += m_data.robots[i].curhp;
        }
        for (int j = 11; j <= 18; j++)
        {
            teamTwoAllHp += m_data.robots[j].curhp;
        }
        if (teamOneAllHp > teamTwoAllHp)
        {
            m_data.Winner = Winner.RED;
        }
        else if (teamOneAllHp < teamTwoAllHp)
        {
            m_data.Winner = Winner.BLUE;
        }
        else
        {
            m_data.Winner = Winner.TIE;
        }
    }

    /// <summary>
    /// Same rule as ResultOfGamingAndBasePerish; if neither base is at zero, Winner is left as it
    /// was.
    /// </summary>
    private void AccountMethod1()
    {
        if (m_data.robots[8].curhp == 0 && m_data.robots[18].curhp == 0)
        {
            m_data.Winner = Winner.TIE;
        }
        else if (m_data.robots[8].curhp == 0)
        {
            m_data.Winner = Winner.BLUE;
        }
        else if (m_data.robots[18].curhp == 0)
        {
            m_data.Winner = Winner.RED;
        }
    }

    /// <summary>
    /// Sums only ids 1–7 and 11–17, leaving the bases out. A side whose sum is zero loses, both at
    /// zero tie, and otherwise Winner is left unchanged.
    /// </summary>
    private void AccountMethod2()
    {
        int teamOneAllHp = 0;
        int teamTwoAllHp = 0;
        for (int i = 1; i < 8; i++)
        {
            teamOneAllHp += m_data.robots[i].curhp;
        }
        for (int j = 11; j < 18; j++)
        {
            teamTwoAllHp += m_data.robots[j].curhp;
        }
        if (teamOneAllHp == 0 && teamTwoAllHp == 0)
        {
            m_data.Winner = Winner.TIE;
        }
        else if (teamOneAllHp == 0)
        {
            m_data.Winner = Winner.BLUE;
        }
        else if (teamTwoAllHp == 0)
        {
            m_data.Winner = Winner.RED;
        }
    }

    /// <summary>
    /// Builds one score from the robots among 1–6 and 11–16 that have joined. For 1–6 it adds the
    /// damage taken (fixHp minus curhp) into blueTeamDamage and the remaining HP into HPSum. For
    /// 11–16 it adds the damage into redTeamDamage and counts those robots in robotNum.
    /// </summary>
    private void ICRAScoreAccount()
    {
        int HPSum = 0;
        int robotNum = 0;
        int blueTeamDamage = 0;
        int redTeamDamage = 0;
        int gameLeftTime = 0;
        float Score = 0f;
        for (int i = 1; i < 7; i++)
        {
            RobotData robot = m_data.robots[i];
            if (robot != null && robot.m_robotStateMachine.JOINSTATE)
            {
                blueTeamDamage += robot.fixHp - robot.curhp;
                HPSum += robot.curhp;
            }
        }
        for (int j = 11; j < 17; j++)
        {
            RobotData robot2 = m_data.robots[j];
            if (robot2 != null && robot2.m_robotStateMachine.JOINSTATE)
            {
                redTeamDamage += robot2.fixHp - robot2.curhp;
                robotNum++;
            }
        }
        // Remaining time counts only when HPSum is 0 or less, meaning every joined robot among 1–6
        // is at zero HP or none of them joined. It is rounded up, so 12.2 seconds gives 13.
        if (HPSum <= 0)
        {
            gameLeftTime = (int)Math.Ceiling(m_data.leftTime);
        }
        else
        {
            gameLeftTime = 0;
        }
        // Worked example: blueTeamDamage 600, robotNum 2, gameLeftTime 30 and redTeamDamage 100
        // give 600*6/6 + 30*75/6 - 100*2/3 = 600 + 375 - 66.67 = 908.33. With no robots joined
        // from 11–16, the divisors become 4 and 1.
        Score = (float)(blueTeamDamage * 6f / (4f + robotNum) + gameLeftTime * 75f / (4f + robotNum) - redTeamDamage * 2f / (1f + robotNum));
        ICRAResultSync content = default;
        content.attendRobotNumber = robotNum;
        content.blueTeamDamage = blueTeamDamage;
        content.gameLeftTime = gameLeftTime;
        content.redTeamDamage = redTeamDamage;
        content.round = m_data.currentRound;
        content.score = Score;
        Shell.LogSuc("ICRA比赛结束， 蓝方伤害值:{0}, 出场机器人数量{1}， 剩余奖励时间:{2}，红方伤害值:{3}， 得分:{4}", blueTeamDamage, robotNum, gameLeftTime, redTeamDamage, Score);
        PostProto(ProtoDef.ICRAResultAck, content, 60);
        // The robot-side winner compares only the two damage totals, so 600 against 100 gives 2.
        byte result;
        if (blueTeamDamage == redTeamDamage)
        {
            result = 0;
        }
        else
        {
            // blue is equal to 2 and red is equal to 1
            result = ((blueTeamDamage > redTeamDamage) ? ((byte)2) : ((byte)1));
        }
        ICRARobotResultAck ack = new ICRARobotResultAck();
        ack.CmdID = 6;
        ack.Winner = result;
        PostProto(ProtoDef.ICRARobotResultAck, ack, 101);
    }
}
