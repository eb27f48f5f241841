/*
 * A debug panel of buttons that changes shared battle data or plays battle-panel effects directly,
 * so the HUD widgets can be tried without a match. Start takes the DataManager singleton and
 * connects every button's onClick to a handler. Most handlers edit fields on
 * DataManager.Instance.rdata (HP, speed, frequency, power, buff slots, game progress). Widgets
 * that poll those fields, such as HPSlider, show the change on their next Update. The other
 * handlers call battlePanel's child widgets at once, and OnBullet posts an AddBulletNotify through
 * ThreadPool.MainLoop. Start uses every Button field, so each one must be assigned in the
 * Inspector.
 */
using UnityEngine;
using UnityEngine.UI;

public class DebugWidget : MonoBehaviour {

    public BattlePanel battlePanel;
    /// <summary>
    /// Set in Start from DataManager.Instance. Every handler that edits rdata goes through this
    /// reference.
    /// </summary>
    DataManager m_data;

    public Button btnAddBlood;
    public Button btnSubBlood;
    public Button btnHitUp;
    public Button btnHitLeft;
    public Button btnHitDown;
    public Button btnHitRight;
    public Button btnBuffBloodAirport;
    public Button btnBuffBloodRFID;
    public Button btnBuffBloodSapper;
    public Button btnBuffBullet;
    public Button btnBuffSpirit;
    public Button btnBuffShield;
    public Button btnBuffAttack;
    public Button btnAddSpeed;
    public Button btnSubSpeed;
    public Button btnAddFreq;
    public Button btnSubFreq;
    public Button btnAddPower;
    public Button btnSubPower;
    public Button btnEnemyGetAttack;
    public Button btnSelfGetAttack;
    public Button btnGameStateReady;
    public Button btnWarningHintTest;
    public Button btnWarningTest;
    public Button btnAddMessageTest;
    public Button btnMiddlePopupBonus;
    public Button btnMiddleFirstBlood;
    
    // Use this for initialization
    void Start () {
        m_data = DataManager.Instance;
        btnAddBlood.onClick.AddListener(OnAddBlood);
        btnSubBlood.onClick.AddListener(OnSubBlood);
        btnHitUp.onClick.AddListener(OnHitUp);
        btnHitLeft.onClick.AddListener(OnHitLeft);
        btnHitDown.onClick.AddListener(OnHitDown);
        btnHitRight.onClick.AddListener(OnHitRight);
        btnBuffBloodAirport.onClick.AddListener(OnBloodAirport);
        btnBuffBloodRFID.onClick.AddListener(OnBloodRFID);
        btnBuffBloodSapper.onClick.AddListener(OnBloodSapper);
        btnBuffBullet.onClick.AddListener(OnBullet);
        btnBuffSpirit.onClick.AddListener(OnSpirit);
        btnBuffShield.onClick.AddListener(OnShield);
        btnBuffAttack.onClick.AddListener(OnAttack);
        btnAddSpeed.onClick.AddListener(OnAddSpeed);
        btnSubSpeed.onClick.AddListener(OnSubSpeed);
        btnAddFreq.onClick.AddListener(OnAddFreq);
        btnSubFreq.onClick.AddListener(OnSubFreq);
        btnAddPower.onClick.AddListener(OnAddPower);
        btnSubPower.onClick.AddListener(OnSubPower);
        btnEnemyGetAttack.onClick.AddListener(OnEnemyGetAttack);
        btnSelfGetAttack.onClick.AddListener(OnSelfGetAttack);
        btnGameStateReady.onClick.AddListener(OnGameStateReady);
        btnWarningHintTest.onClick.AddListener(OnWarningHintTest);
        btnWarningTest.onClick.AddListener(OnWarningTest);
        btnAddMessageTest.onClick.AddListener(OnAddMessageTest);
        btnMiddlePopupBonus.onClick.AddListener(OnMiddlePopupTest);
        btnMiddleFirstBlood.onClick.AddListener(OnMiddleFirstBlood);
    }

    void OnMiddleFirstBlood() {
        // With int bounds, Random.Range leaves out the upper bound, so the number passed is 1 to
        // 10.
        var _num = Random.Range(1, 11);
        battlePanel.middlePopupWidget.ShowFirstBlood(_num);
    }

    void OnMiddlePopupTest()
    {
        // With int bounds, 4 is left out, so _num is 0 to 3 and picks one of the rune or bonus
        // popups.
        var _num = Random.Range(0, 4);
        switch (_num)
        {
            case 0:
                battlePanel.middlePopupWidget.ShowSmallAttackRune();
                break;
            case 1:
                battlePanel.middlePopupWidget.ShowBigAttackRune();
                break;
            case 2:
                battlePanel.middlePopupWidget.ShowBonusRecover();
                break;
            case 3:
                battlePanel.middlePopupWidget.ShowBonusDefense();
                break;
            case 4:
                battlePanel.middlePopupWidget.ShowFirstBlood(0);
                break;
        }
    }

    void OnSubFreq() {
        // Frequency moves in steps of 50 either way, with no bound, unlike the HP handlers, which
        // clamp.
        m_data.rdata.smallFrequence -= 50f;
    }

    void OnAddFreq() {
        m_data.rdata.smallFrequence += 50f;
    }

    void OnSubSpeed() {
        // Speed moves in steps of 5 either way, with no bound.
        m_data.rdata.smallSpeed -= 5f;
    }

    void OnAddSpeed() {
        m_data.rdata.smallSpeed += 5f;
    }

    void OnWarningHintTest() {
        battlePanel.warningWidget.Play("模块离线");
    }

    void OnAddMessageTest() {
        // Picks 1 to 3, one of three fixed messages, each paired with the type code that
        // AddMessage receives. The switch has no default, so content and type are set first to
        // satisfy definite assignment.
        var _mode = Random.Range(1, 4);
        var content = string.Empty;
        int type = 0;
        switch (_mode) {
            case 1:
                content = "我方激活能量机关";
                type = 2;
                break;
            case 2:
                content = "敌方激活恢复立柱";
                type = 1;
                break;
            case 3:
                content = "能量机关可激活";
                type = 0;
                break;
        }
        battlePanel.msgWidget.AddMessage(content, type);
    }

    void OnWarningTest() {
        // _mode is 1 or 2. The chosen warning prefab is placed under this widget's grandparent and
        // moved to sibling index 0, so it draws behind its siblings.
        int _mode = Random.Range(1, 3);
        if (_mode == 1) {
            GameObject _go = Instantiate(battlePanel.prefabWarningLevel1, transform.parent.parent, false);
            _go.transform.SetSiblingIndex(0);
        }
        else if (_mode == 2) {
            GameObject _go = Instantiate(battlePanel.prefabWarningLevel2, transform.parent.parent, false);
            _go.transform.SetSiblingIndex(0);
        }
        else {
            Debug.LogError("Random Num Error");
        }
    }

    void OnSelfGetAttack()
    {
        // Posts the same text and type 2 as case 1 of OnAddMessageTest.
        battlePanel.msgWidget.AddMessage("我方激活能量机关", 2);
    }

    void OnAddBlood()
    {
        // Adds 100, then clamps to fixHP. With fixHP 500 and curHP 450, the result is 500, not
        // 550.
        m_data.rdata.curHP += 100;
        if (m_data.rdata.curHP > m_data.rdata.fixHP) {
            m_data.rdata.curHP = m_data.rdata.fixHP;
        }
    }

    void OnSubBlood()
    {
        // Subtracts 100 and stops at 0, so 60 becomes 0.
        m_data.rdata.curHP -= 100;
        if (m_data.rdata.curHP < 0) {
            m_data.rdata.curHP = 0;
        }
    }

    void OnHitUp()
    {
        // Codes 0 to 3 stand for up, left, down and right, matching the switch in
        // HitHintWidget.PlayHitEffect.
        battlePanel.hitHintWidget.PlayHitEffect(0);
    }

    void OnHitLeft()
    {
        battlePanel.hitHintWidget.PlayHitEffect(1);
    }

    void OnHitDown()
    {
        battlePanel.hitHintWidget.PlayHitEffect(2);
    }

    void OnHitRight()
    {
        battlePanel.hitHintWidget.PlayHitEffect(3);
    }

    void OnBloodAirport()
    {
        AddBuff(6); // 持续回血符
    }

    void OnBloodRFID()
    {
        AddBuff(8); // 补血点回血符
    }

    void OnBloodSapper()
    {
        AddBuff(9); // 工程车提供回血符
    }

    void OnBullet()
    {
        // Shown for 2.5 s by BuffWidget, as a refill from the server is.
        ThreadPool.MainLoop.SendMessage(ProtoDef.AddBulletNotify, new AddBulletNotify());
    }

    void OnSpirit()
    {
        AddBuff(24); // 小能量正符
    }

    void OnShield()
    {
        AddBuff(10); // 碉堡防御符
    }

    void OnAttack()
    {
        AddBuff(25); // 大能量正符
    }

    /// <summary>
    /// Puts the buff into the first empty slot of the own robot, with the table's remaining time,
    /// for BuffWidget to show; nothing happens when all eight slots are taken.
    /// </summary>
    void AddBuff(int buffId)
    {
        for (int i = 0; i < m_data.rdata.buffSlots.Length; i++)
        {
            if (m_data.rdata.buffSlots[i].buffId == 0)
            {
                m_data.rdata.buffSlots[i].buffId = (byte)buffId;
                // remainTime is read straight from the lookup, so buffId must have a BuffConfig
                // entry.
                m_data.rdata.buffSlots[i].cdTime = BuffConfig.GetBuffItem(buffId).remainTime;
                // Returns after the first free slot, so one press fills at most one slot.
                return;
            }
        }
    }

    void OnAddPower()
    {
        // Power moves in steps of 5 either way, with no bound.
        m_data.rdata.curPower += 5f;
    }

    void OnSubPower()
    {
        m_data.rdata.curPower -= 5f;
    }

    void OnEnemyGetAttack()
    {
        battlePanel.msgWidget.AddMessage("敌方激活能量机关", 1);
    }

    void OnGameStateReady()
    {
        // Sets the shared game progress to Wait_Player_Ready.
        m_data.GameProgressStatus = BattleState.Wait_Player_Ready;
    }
}
