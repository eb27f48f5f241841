/*
 * Plays a short match with robots 1 and 11: one hit, one shot, a warning on blue and "-validate".
 * After the database write is logged, it stops the server and copies ServerDataBase.db to a
 * temporary file. It then queries that copy with SQLite to count the rows the match left in each
 * table.
 */
using System.Data.SQLite;
using Xunit;

namespace SelvaVel.Tests;

/// <summary>The match records that reach ServerDataBase.db.</summary>
[Collection("server")]
public class RecordTests
{
    /// <summary>The count the query gives, its ? parameters bound to the values in order.</summary>
    private static long Count(SQLiteConnection db, string sql, params object[] values)
    {
        // Each value becomes an unnamed parameter bound to the next ? in order. count(*) comes
        // back as a 64-bit integer, hence the cast to long.
        using var cmd = new SQLiteCommand(sql, db);
        foreach (object v in values) cmd.Parameters.Add(new SQLiteParameter { Value = v });
        return (long)cmd.ExecuteScalar();
    }

    [Fact]
    public void ShortMatchLeavesItsRowsInTheDatabase()
    {
        // The copy lives outside the working folder, which the ServerProcess deletes on Dispose.
        string dbFile = Path.GetTempFileName();
        using (var server = new ServerProcess())
        using (var peers = new Peers())
        {
            var (ui, inbox) = peers.Client(UserID.ServerUI);
            var (red, _) = peers.Robot(1);
            peers.Robot(11);
            ui.Gm("-battle");
            Assert.True(inbox.Has<CurrentProgress>(ProtoDef.CurGameProgressAck, p => p.curProgress == 5));
            Thread.Sleep(500);
            red.Hit(1, 0);
            red.Fire(1, 15);
            ui.Gm("-warning blue 1");
            Thread.Sleep(300);
            ui.Gm("-validate");
            // The server must have logged its database write before it is stopped.
            Assert.True(server.WaitLog("数据库写入耗时"));
            // The file is copied only after the process has exited with code 0.
            Assert.Equal(0, server.Stop());
            File.Copy(Path.Combine(server.WorkDir, "ServerDataBase.db"), dbFile, true);
        }
        using var db = new SQLiteConnection("Data Source=" + dbFile);
        db.Open();
        Assert.Equal(1, Count(db, "select count(*) from gameinfo where red_team_name = ? and win_reason = ?", "Red Team", "一方机器人全部阵亡"));
        // The single hit on robot 1 leaves one row of type 1 with a change of -10.
        Assert.Equal(1, Count(db, "select count(*) from hpchange where userId = ? and hpChangeType = ? and hpChange = ?", 1, 1, -10));
        Assert.Equal(1, Count(db, "select count(*) from weaponfire where userId = ? and hitType = ?", 1, 1));
        Assert.Equal(1, Count(db, "select count(*) from punishment"));
        // Status rows are written repeatedly, so only "at least one" is required.
        Assert.True(Count(db, "select count(*) from robotstatus where userId = ?", 1) >= 1);
    }
}
