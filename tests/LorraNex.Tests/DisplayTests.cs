/*
 * Checks that the client's screen follows a server-driven match. Each test builds a Match with the
 * robots it needs and steps it with referee commands through Gm, passing the texts the next screen
 * must hold. Robots also act directly through Hit, Fire and Send. Shows and the returned screens
 * carry the follow-up checks. Most DoesNotContain checks read the screen a Gm or Shows call
 * returned, so an overlay that should leave must already be gone on the screen that shows its
 * successor.
 */
extern alias server;
using Xunit;

namespace LorraNex.Tests;

/// <summary>The client shows the match from the server's messages.</summary>
[Collection("client")]
public class DisplayTests
{
    [Fact]
    public void StageOverlaysAndClocksFollowTheServer()
    {
        using var match = new Match(1, 11);
        // Preparation shows its overlay, label and a clock still in its first minute, "0:"
        // followed by seconds.
        match.Gm("-pre", "Preparing(Clone)", "TextLabel [text \"三分钟准备\"", "TextTime [text \"0:");
        match.Gm("-pause", "TextLabel [text \"技术暂停\"");
        match.Gm("-resume", "TextLabel [text \"三分钟准备\"");
        string screen = match.Gm("-check", "Selfchecking(Clone)");
        // The self-check overlay must replace the preparation overlay, not sit on top of it.
        Assert.DoesNotContain("Preparing(Clone)", screen);
        match.Gm("-start", "Freeze(Clone)", "imgCountDown [image freeze_");
        // "2:5" means the battle clock has started counting down and has just gone below three
        // minutes.
        screen = match.Gm("-battle", "Fighting(Clone)", "textTime [text \"2:5");
        Assert.DoesNotContain("Freeze(Clone)", screen);
        screen = match.Gm("-validate", "ResultPanel(Clone)");
        Assert.DoesNotContain("Fighting(Clone)", screen);
    }

    [Fact]
    public void OwnRobotHudShowsHpHeatSpeedLevelIdentityLossesAlarmAndCustomData()
    {
        using var match = new Match(1, 11);
        var robot = match.Robot(1);
        match.Gm("-battle", "Fighting(Clone)");
        match.Shows("textRobotID [text \"红方R1\"", "textRobotType [text \"角色:步兵\"", "imgHeadIcon [image spRedInfantry");
        robot.Hit(1, 0);
        // After one hit, 0190 with a fill of 0.95 means a 200 maximum: 190 / 200 = 0.95.
        match.Shows("textNowHP [text \"0190\"", "imgNowHP [image - fill 0.95", "txt_label [text \"被攻击\"");
        robot.Fire(1, 20);
        match.Shows("textHeat [text \"400/4800\"", "textValue [text \"20.0\"");
        match.Gm("-upgrade 1 3", "levelText [text \"2\"", "LevelUp(Clone)");
        robot.Send(server::ProtoDef.CustomDataReq, new server::student_custom { data_0 = 1.5f, data_1 = 2f, data_2 = 3f, mask = 1 });
        match.Shows("textCustomData1 [text \"1.5\"", "RedLamp(Clone) [image lamp_green");
        // Twenty-one more hits must take HP down to 0030, which is low enough to raise the
        // low-blood alarm.
        for (int i = 0; i < 21; i++) robot.Hit(1, 0);
        match.Shows("textNowHP [text \"0030\"", "LowBloodAlarmPre(Clone)");
    }

    [Fact]
    public void BothTeamsShowInTheHeadStripTheBaseBarsAndTheTabScoreboard()
    {
        using var match = new Match(1, 2, 8, 11);
        match.Gm("-battle", "Fighting(Clone)");
        // With robots 1, 2, 8 and 11, the head strip holds icons of both colours, and the base bar
        // reads 2000.
        string screen = match.Shows("img_head [image blue_infantry", "img_head [image red_hero");
        Assert.Contains("textCurHP [text \"2000", screen);
        Assert.DoesNotContain("TabPanel(Clone)", screen);
        match.Host.Do("hold Tab");
        screen = match.Shows("TabPanel(Clone)", "TabRowRed(Clone)", "TabRowBlue(Clone)");
        match.Host.Do("release Tab");
        // ShowUntil hands back its last screen when time runs out, so this assertion fails if the
        // scoreboard stays up after Tab is released.
        Assert.DoesNotContain("TabPanel(Clone)", match.Host.ShowUntil(s => !s.Contains("TabPanel(Clone)")));
    }

    [Fact]
    public void BuffIconsComeAndGoWithTheServersSlotsAndBulletsShowOnArrival()
    {
        using var match = new Match(1, 11);
        match.Gm("-battle", "Fighting(Clone)");
        match.Gm("-addbuff 1 20", "BuffWithCD(Clone)", "BuffImg [image buff_god");
        match.Gm("-rmbuff 1 20");
        // The removed buff's icon must leave within ShowUntil's default 10 seconds.
        Assert.DoesNotContain("BuffWithCD(Clone)", match.Host.ShowUntil(s => !s.Contains("BuffWithCD(Clone)")));
        match.Gm("-magzine red 10", "BuffWithSpine(Clone)", "BuffImg [image buff_bullet");
        // No command removes the bullet icon. It must leave by itself within 5 seconds of
        // arriving.
        Assert.DoesNotContain("BuffWithSpine(Clone)", match.Host.ShowUntil(s => !s.Contains("BuffWithSpine(Clone)"), 5000));
    }

    [Fact]
    public void DeathShowsTheReportAndTheRebirthWaitAndAFoulOutMask()
    {
        using var match = new Match(1, 2, 11);
        var robot = match.Robot(1);
        match.Gm("-battle", "Fighting(Clone)");
        for (int i = 0; i < 5; i++) robot.Hit(1, 0);
        // The five hits land first, then the nine heat-costly shots kill the robot. The report
        // splits the death into 25% attack and 75% overheat, and the pie slices must match those
        // shares as 0.25 and 0.75.
        Thread.Sleep(500);
        for (int i = 0; i < 9; i++) robot.Fire(1, 29);
        match.Shows("DestroyedPanel(Clone)", "ByAttack: 25.0%", "OverHeat: 75.0%", "WaitRebirthMask(Clone)", "秒后你将可以在复活区复活");
        // Each slice grows to its share, in its legend's colour.
        match.Shows("Pie(Clone) [image pie fill 0.25 RGBA(0, 1, 0.5, 1)]", "Pie(Clone) [image pie fill 0.75 RGBA(1, 0, 0.5, 1)]");
        // Revival swaps the waiting mask for the rebirth mask, and the robot comes back with 40
        // HP.
        match.Gm("-resurgence 1", "RebirthMask(Clone)", "textNowHP [text \"0040\"");
        match.Gm("-kill 1", "FoulOutWidget(Clone)");
    }

    [Fact]
    public void MatchEndShowsTheResultImageThenTheBoard()
    {
        using var match = new Match(1, 11);
        match.Gm("-battle", "Fighting(Clone)");
        match.Gm("-win 1", "ImgVictory(Clone)");
        string screen = match.Shows("ResultPanel(Clone)", "textWinerName [text \"红方获胜\"", "ResultRowRed(Clone)", "textRedScore [text \"1\"");
        Assert.Contains("裁判直接判胜", screen);
    }

    [Fact]
    public void PopupsShowHitsFirstBloodWarningsMessagesAndOverHeat()
    {
        using var match = new Match(1, 2, 11);
        var robot = match.Robot(1);
        match.Gm("-battle", "Fighting(Clone)");
        robot.Hit(1, 1);
        match.Shows("HitLeft(Clone)");
        match.Gm("-warning red 1", "WarningPanel_Level1(Clone)");
        match.Gm("-sendmsgtoclient 1 hello", "Text [text \"hello\"");
        for (int i = 0; i < 9; i++) robot.Fire(1, 29);
        match.Shows("MaskOverHeat(Clone)", "textWarning [text \"超热量\"");
        for (int i = 0; i < 20; i++) robot.Hit(1, 0);
        match.Shows("PopupFirstBlood(Clone)", "textRobot [text \"1\"");
    }

    [Fact]
    public void MinimapAndModuleStatusFollowTheRobots()
    {
        using var match = new Match(1, 11);
        string screen = match.Shows("MapPlayer(Clone)", "m_textID [text \"R1\"", "ImgRobotSig [image connect", "txt_label [text \"WIFI1\"");
        // Only robot 1's marker may appear. No B1 marker is on this screen.
        Assert.DoesNotContain("m_textID [text \"B1\"", screen);
        var robot = match.Robot(1);
        // The position is 14 by 7.5, half of a 28 by 15 field. On the 346 by 183 map that puts the
        // marker at (173, 91.5).
        robot.Status.gps.x = 14;   // mid-field, on the scene's 346 x 183 map
        robot.Status.gps.y = 7.5f;
        match.Shows("MapPlayer(Clone) @(173, 91.5)");
        // Kicking the robot turns its signal icon to disconnected and changes the device text.
        match.Gm("-kickrobot 1", "ImgRobotSig [image disconnect", "RobotDevice [text \"未");
    }
}
