/*
 * Persists a finished match record into a local SQLite file through one lazily created instance.
 * Construction opens nothing: it only creates the helper and registers OnSqlDataRecord for the
 * SqlDataRecord event, so Start must open the connection and run the schema script before the
 * first record arrives. Each record becomes rows in five tables inside one transaction, and the
 * elapsed time is logged.
 */
using System.Collections.Generic;
using System;
using System.Data.SQLite;

public class SQLManager:SQLServiceObject
{
    static SqLiteHelper sql;

    static SQLManager m_instance;
    public static SQLManager Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new SQLManager();
            }
            return m_instance;
        }
    }
    private SQLManager()
    {
        // A relative path, resolved against the process's current directory, like the schema
        // script read in Start.
        sql = new SqLiteHelper("ServerDataBase.db");

        AddEvent(EventDef.SqlDataRecord, new Action<SqlDataRecordEvent>(OnSqlDataRecord));
    }

    /// <summary>
    /// Opens the database and creates the tables that ./Config/ServerDataBase.sql describes where
    /// the file lacks them.
    /// </summary>
    public override void Start()
    {
        sql.InitOperation();
        sql.ExecuteScript(System.IO.File.ReadAllText("./Config/ServerDataBase.sql"));
    }

    public override void OnDestroy()
    {
        sql.CloseConnection();
    }

    public override void Update()
    {
    }

    private void OnSqlDataRecord(SqlDataRecordEvent ev)
    {
        DateTime s = DateTime.Now;
        MyContainer data = ev.data;

        // All five tables are written inside one transaction. If any insert throws, it is rolled
        // back, so the connection is free for the next record.
        sql.OpenTransaction();
        try
        {
            WriteTableGameInfo(data.gameInfoData);
            WriteTableHPChange(data.DmgSrcList);
            WriteTableRobotStatus(data.robotStatusDataList);
            WriteTableDmgSrc(data.AtkSrcList);
            WriteWarningData(data.warningData);

            sql.CommitTransaction();
        }
        catch
        {
            sql.RollbackTransaction();
            // Rethrowing skips the timing log below, so only successful writes are logged.
            throw;
        }

        TimeSpan s2 = DateTime.Now - s;
        Shell.LogInfo("数据库写入耗时 {0}ms", (int)s2.TotalMilliseconds);
    }

    void WriteWarningData(List<WarningNotifyRecord> warningData)
    {
        for (int i = 0; i < warningData.Count; ++i)
        {
            // Columns are positional: (i + 1) numbers this record's warnings from 1, and every
            // value is passed as a string.
            sql.InsertValues("punishment", new string[] { warningData[i].gameID + "", (i + 1) + "", warningData[i].gameTime + "", warningData[i].punishType + "", warningData[i].teamID+"", warningData[i].robotID+"" });
        }
    }

    private void WriteTableGameInfo(GameInfoData data)
    {        
        // One row per record, with no sequence column. Values must follow the gameinfo column
        // order exactly, because InsertValues builds an insert with no column names, of the form
        // insert into gameinfo values (@0, @1, ...). A null win_reason is stored as an empty
        // string.
        sql.InsertValues("gameinfo", new string[]{
            data.game_id + "",
            data.webID + "",
            data.startTime,
            data.stage + "",
            data.round+"",
            data.red_team_id+"",
            data.red_team_name,
            data.red_team_draw,
            data.red_emblem,
            data.red_college_name,
            data.red_college_logo,
            data.red_score+"",
            data.blue_team_id+"",
            data.blue_team_name,
            data.blue_team_draw,
            data.blue_emblem,
            data.blue_college_name,
            data.blue_college_logo,
            data.blue_score+"",
            data.winner_team+"",
            (data.win_reason==null) ? "":data.win_reason,
            data.game_duration+""
        });
    }    

    private void WriteTableHPChange(List<DamageSrcData> DmgSrcList)
    {
        for (int i = 0; i < DmgSrcList.Count; ++i)
        {
            var data = DmgSrcList[i];
            // Empty strings fill the two columns this record does not supply; (i + 1) is the row's
            // sequence within the record, so the first HP change is 1.
            sql.InsertValues("hpchange", new string[] {
                data.gameID + "",
                (i + 1).ToString (),
                data.userId + "",
                data.gametime + "",  
                "",
                data.hpChangeType + "",  
                "",
                data.hpChange + ""
            });
        }
    }

    private void WriteTableRobotStatus(List<RobotStatusData> robotStatusDataList)
    {
        for (int i = 0; i < robotStatusDataList.Count; ++i)
        {
            var data = robotStatusDataList[i];
            // Numbers become text through ToString, so floats such as x or yaw are formatted under
            // the current culture before SQLite stores them.
            sql.InsertValues("robotstatus", new string[] { 
                data.gameID + "",
                (i + 1).ToString (),
                data.gametime + "",
                data.userId +"",  
                data.x + "",  
                data.y + "",
                data.z + "", 
                data.yaw + "", 
                data.power + "", 
                data.small_shooter_heat + "",
                data.big_shooter_heat + ""
            });
        }
    }

    private void WriteTableDmgSrc(List<AttackSrcData> AtkSrcList)
    {
        for (int i = 0; i < AtkSrcList.Count; ++i)
        {
            var data = AtkSrcList[i];
            // The empty fourth value keeps later columns aligned; the count and order must equal
            // the weaponfire table's columns.
            sql.InsertValues("weaponfire", new string[] { 
                data.gameID + "",
                (i + 1).ToString (), 
                data.userId + "", 
                "",
                data.gametime + "",  
                data.hitType + "",  
                data.speed+"", 
                data.gunYaw + ""
            });
        }
    }
}
