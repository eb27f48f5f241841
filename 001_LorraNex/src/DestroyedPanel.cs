/*
 * Shows a destroyed robot's summary. On Start it reads the robot's revive interval and, from
 * DataManager, its share of health change for each cause; it writes each share as a percentage
 * label and feeds the same shares to the pie widget. Each frame it watches the robot's death sub
 * state, rewrites the state label when it changes, and restarts a countdown measured against the
 * game countdown. Sub state 7 counts down the revive interval and sub state 5 counts down five
 * seconds. Enter, or an unhandled sub state, destroys the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class DestroyedPanel : MonoBehaviour {
    public Image imgAttack;
    public Image imgOverSpeed;
    public Image imgOverFreq;
    public Image imgOverPower;
    public Image imgModuleOffline;
    public Image imgPunish;
    public Image imgByKill;
    public Image imgByCrash;
    public Image imgOverHeat;

    public Text textByAttack;
    public Text textOverSpeed;
    public Text textOverFreq;
    public Text textOverPower;
    public Text textOverHeat;
    public Text textModuleOffline;
    public Text textPunish;
    public Text textByKill;
    public Text textByCrash;

    public Text textSubDeathState;
    public Text textCountDown;

    public PieWidget pieWidget;
    private DataManager m_data;

    private int m_subDeathType;
    private int m_fixCanReliveInterval;
    private int m_startCDTime;
    private int m_time;

    private void Awake()
    {
        // Each legend swatch takes the pie color at the index where GeneratePercent adds that
        // cause's share, so swatch and slice match.
        imgAttack.color = pieWidget.colors[0];
        imgOverSpeed.color = pieWidget.colors[1];
        imgOverFreq.color = pieWidget.colors[2];
        imgOverPower.color = pieWidget.colors[3];
        imgModuleOffline.color = pieWidget.colors[4];
        imgPunish.color = pieWidget.colors[5];
        imgByKill.color = pieWidget.colors[6];
        imgByCrash.color = pieWidget.colors[7];
        imgOverHeat.color = pieWidget.colors[8];
    }

    // Use this for initialization
    void Start () {
        m_data = DataManager.Instance;
        // Read once, so a later change to fixRebornCD is not seen by the countdowns.
        m_fixCanReliveInterval = m_data.rdata.fixRebornCD;
        GeneratePercent(m_data.rdata.hpChangeDetailPct);
	}
	
	// Update is called once per frame
	void Update () {
	    if(Input.GetKeyDown(KeyCode.Return))
        {
            Destroy(gameObject);
        }

        UpdateRbDeathType();
        if (m_subDeathType == 7)
        {
            CanReliveIntervalCD();
        }

        if (m_subDeathType == 5)
        {
            RelivingFix5sCD();
        }
	}

    public void GeneratePercent(hp_change_detail_pct detail)
    {
        // Shares are fractions of one, scaled to a percent with one decimal: 0.253 shows as 25.3%.
        textByAttack.text = string.Format("ByAttack: {0:F1}%", detail.byattack * 100);
        textOverSpeed.text = string.Format("OverSpeed: {0:F1}%", detail.byoverspeed * 100);
        textOverFreq.text = string.Format("OverFreq: {0:F1}%", detail.byoverfreq * 100);
        textOverPower.text = string.Format("OverPower: {0:F1}%", detail.byoverpower * 100);
        textOverHeat.text = string.Format("OverHeat: {0:F1}%", detail.byoverheat * 100);
        textModuleOffline.text = string.Format("ModuleOffline: {0:F1}%", detail.bymoduleoffline * 100);
        textPunish.text = string.Format("Punish: {0:F1}%", detail.bypunish * 100);
        textByKill.text = string.Format("ByKill: {0:F1}%", detail.bykill * 100);
        textByCrash.text = string.Format("ByCrash: {0:F1}%", detail.bycrash * 100);

        // Every label goes white first, then any cause with a share above zero turns red, so a
        // cause with no part in the loss stays white.
        textByAttack.color = Color.white;
        textOverSpeed.color = Color.white;
        textOverFreq.color = Color.white;
        textOverPower.color = Color.white;
        textOverHeat.color = Color.white;
        textModuleOffline.color = Color.white;
        textPunish.color = Color.white;
        textByKill.color = Color.white;
        textByCrash.color = Color.white;
        Color red = new Color(1, 0, 0, 1);
        if (detail.byattack > 0)
        {
            textByAttack.color = red;
        }
        if (detail.byoverspeed > 0)
        {
            textOverSpeed.color = red;
        }
        if (detail.byoverfreq > 0)
        {
            textOverFreq.color = red;
        }
        if (detail.byoverpower > 0)
        {
            textOverPower.color = red;
        }
        if (detail.byoverheat > 0)
        {
            textOverHeat.color = red;
        }
        if (detail.bymoduleoffline > 0)
        {
            textModuleOffline.color = red;
        }
        if (detail.bypunish > 0)
        {
            textPunish.color = red;
        }
        if (detail.bykill > 0)
        {
            textByKill.color = red;
        }
        if (detail.bycrash > 0)
        {
            textByCrash.color = red;
        }

        // Nine shares in the legend's order (Awake). Slice i takes colors[i], so this order fixes
        // each slice's color.
        pieWidget.AddData(detail.byattack);
        pieWidget.AddData(detail.byoverspeed);
        pieWidget.AddData(detail.byoverfreq);
        pieWidget.AddData(detail.byoverpower);
        pieWidget.AddData(detail.bymoduleoffline);
        pieWidget.AddData(detail.bypunish);
        pieWidget.AddData(detail.bykill);
        pieWidget.AddData(detail.bycrash);
        pieWidget.AddData(detail.byoverheat);
    }

    private void UpdateRbDeathType()
    {
        // The switch runs only when the sub state changes, so labels are rewritten once per change
        // and not every frame.
        if(m_subDeathType != m_data.rdata.robotStatus.deathSubState)
        {
            m_subDeathType = m_data.rdata.robotStatus.deathSubState;
            switch(m_subDeathType)
            {
                case RobotDeathType.DeathByServerKill:
                    textSubDeathState.text = "不可复活";
                    textCountDown.text = string.Empty;
                    break;
                case RobotDeathType.DeathInterval:
                    textSubDeathState.text = "不可复活";
                    break;
                case RobotDeathType.CanRelive:
                    textSubDeathState.text = "可复活";
                    textCountDown.text = string.Empty;
                    break;
                case RobotDeathType.Reliving:
                    textSubDeathState.text = "正在复活";
                    break;
                // Any other sub state clears both texts and destroys this panel.
                default:
                    textSubDeathState.text = "UnKnown";
                    textCountDown.text = string.Empty;
                    Destroy(gameObject);
                    break;
            }
            // -1 differs from any elapsed time of zero or more, so the next countdown call always
            // writes its first value; the start point is the game countdown at the moment of the
            // change.
            m_time = -1;
            m_startCDTime = m_data.GameCountDownTime;
        }
    }

    private void CanReliveIntervalCD()
    {
        // A revive interval of zero or less shows no countdown.
        if (m_fixCanReliveInterval <= 0)
        {
            return;
        }
        // Elapsed seconds are the drop in the game countdown since the change: start 180 and now
        // 177 give 3, and with an interval of 10 the label shows "7 s". Text is rewritten only
        // when the elapsed value moves.
        if (m_time != m_startCDTime - m_data.GameCountDownTime)
        {
            m_time = m_startCDTime - m_data.GameCountDownTime;
            // Once the interval has passed, the label keeps its last value.
            if (m_time >= m_fixCanReliveInterval)
            {
                return;
            }
            textCountDown.text = (m_fixCanReliveInterval - m_time) + " s";
        }
    }

    private void RelivingFix5sCD()
    {
        if (m_fixCanReliveInterval <= 0)
        {
            return;
        }
        // Same scheme over a five-second span: elapsed 2 shows "3 s". It runs only when the revive
        // interval is above zero.
        if (m_time != m_startCDTime - m_data.GameCountDownTime)
        {
            m_time = m_startCDTime - m_data.GameCountDownTime;
            if (m_time >= 5)
            {
                return;
            }
            textCountDown.text = (5 - m_time) + " s";
        }
    }
}
