using UnityEngine;

/// <summary>
/// The battle screen's widgets and running sequences, beside BattleState on the same object.
/// </summary>
public class BattlePanel : MonoBehaviour
{
    public RobotDeathSequence destroySeq;
    public ResultSequence m_resultSeq;
    public BuffWidget buffWidget;
    public HitHintWidget hitHintWidget;
    public MiddlePopupWidget middlePopupWidget;
    public MessageWidget msgWidget;
    public WarningWidget warningWidget;
    public GameObject prefabWarningLevel1;
    public GameObject prefabWarningLevel2;
}
