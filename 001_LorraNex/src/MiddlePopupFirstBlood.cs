using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// First-blood pop-up naming the robot that died first; it pops in, fades out and removes itself
/// as every MiddlePopupItem does.
/// </summary>
public class MiddlePopupFirstBlood : MiddlePopupItem
{
    public Text textRobot;

    /// <summary>
    /// Must be called right after Instantiate, before Start.
    /// </summary>
    public void PreSetFirstBlood(int robotID)
    {
        textRobot.text = robotID.ToString();
    }
}
