/*
 * Drives one robot's status slot from DataManager's per-robot data. SetSlotBaseInfo sets which
 * robot the slot shows and its team label. Start caches the TopWidget and DataManager singletons
 * and picks the head sprites for the robot's team and type. Each Update then re-reads
 * robotsData[robotid] to refresh the HP fill, the frame and label colours, the level badge and the
 * head sprite. cur_hp, m_level and robotType hold the last values seen, so the fill, badge and
 * sprite pair are redone only when the data changes.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class HeadShootInfo : MonoBehaviour {
    public Text txt_robotid;
    public Image img_head;
    public Image img_hp_slider;
    public Image img_frame;
    public GameObject prefab_level1;
    public GameObject prefab_level2;
    public GameObject prefab_level3;
    GameObject level;
    TopWidget topwidget;
    DataManager m_data;

    byte m_level;
    int robotid;
    int robotType;
    public Sprite img_alive, img_dead;
    /// <summary>
    /// -1 makes the first Update compare unequal for any non-negative HP, so the fill is always
    /// written once.
    /// </summary>
    private int cur_hp = -1;
    private bool bUpdateIcon;
    private bool bGray = true;

    private void Start() {
        topwidget = TopWidget.Instance;
        m_data = DataManager.Instance;
        GetCurTypeSprite();
    }

    private void Update() {
        if (cur_hp != m_data.robotsData[robotid].curHP) {
            cur_hp = m_data.robotsData[robotid].curHP;
            if (cur_hp == 0) {
                img_hp_slider.fillAmount = 0;
            }
            else {
                // Fill is the HP fraction, so 150 of 300 gives 0.5. The float cast keeps integer
                // division from rounding it to 0. HP 0 is set directly, which also skips 0/0 when
                // fixHP is 0.
                img_hp_slider.fillAmount = (float)cur_hp / m_data.robotsData[robotid].fixHP;
            }
        }
        // Grey marks a dead or disconnected robot. Otherwise ids below 10 are red team and 10 and
        // up are blue, and the local player's own robot (rdata.robotID) overrides either with
        // green.
        if (cur_hp == 0 || !m_data.robotsData[robotid].robotStatus.connState) {
            img_frame.color = Color.gray;
            txt_robotid.color = Color.gray;
        }
        else {
            if (robotid < 10) {
                img_frame.color = Color.red;
                txt_robotid.color = Color.white;
            }
            else {
                img_frame.color = Color.blue;
                txt_robotid.color = Color.white;
            }
            if (robotid == m_data.rdata.robotID) {
                img_frame.color = Color.green;
                txt_robotid.color = Color.green;
            }
        }

        // m_level starts at 0, so the first non-zero level spawns a badge. The old badge is
        // destroyed first, and a level outside 1 to 3 leaves no badge at all.
        if (m_level != m_data.robotsData[robotid].level) {
            if (level != null) {
                Destroy(level);
            }
            m_level = m_data.robotsData[robotid].level;
            switch (m_level) {
                case 1:
                    level = Instantiate<GameObject>(prefab_level1, transform, false);
                    break;
                case 2:
                    level = Instantiate<GameObject>(prefab_level2, transform, false);
                    break;
                case 3:
                    level = Instantiate<GameObject>(prefab_level3, transform, false);
                    break;
            }
        }


        // A type change swaps the alive/dead sprite pair before the head image is chosen below, so
        // the new type shows in the same frame.
        if (robotType != m_data.robotsData[robotid].robotType) {
            robotType = m_data.robotsData[robotid].robotType;
            GetCurTypeSprite();
        }
        if (m_data.robotsData[robotid].robotStatus.connState) {
            if (m_data.robotsData[robotid].curHP > 0) {
                img_head.sprite = img_alive;
            }
            else {
                img_head.sprite = img_dead;
            }
        }
        else {
            img_head.sprite = topwidget.spUnconnected;
        }
    }

    public void SetSlotBaseInfo(int _robotid) {
        robotid = _robotid;
        // Fetches TopWidget here because this can run before Start has cached it, and
        // GetCurTypeSprite needs it.
        if (null == topwidget) {
            topwidget = TopWidget.Instance;
        }

        // Ids 0–9 are labelled R plus the id, and ids from 10 are labelled B plus the id minus 10.
        // For example, robotid 13 shows B3 in a blue frame.
        if (robotid < 10) {
            img_frame.color = Color.red;
            txt_robotid.text = "R" + robotid;
        }
        else {
            img_frame.color = Color.blue;
            txt_robotid.text = "B" + (robotid - 10);
        }
    }

    /// <summary>
    /// The team comes from robotid and the type from robotType. Unmatched types fall back to the
    /// infantry sprites, and the dead sprite is the same grey one for both teams.
    /// </summary>
    void GetCurTypeSprite() {
        if (robotid < 10) {
            switch (robotType) {
                case RobotType.HERO:
                    img_alive = topwidget.red_hero;
                    img_dead = topwidget.gray_hero;
                    break;
                case RobotType.SAPPER:
                    img_alive = topwidget.red_sapper;
                    img_dead = topwidget.gray_sapper;
                    break;
                case RobotType.GUARD:
                    img_alive = topwidget.red_guard;
                    img_dead = topwidget.gray_guard;
                    break;
                case RobotType.AIRPLANE:
                    img_alive = topwidget.red_airPlane;
                    img_dead = topwidget.gray_airPlane;
                    break;
                default:
                    img_alive = topwidget.red_infantry;
                    img_dead = topwidget.gray_infantry;
                    break;
            }

        }
        else {
            switch (robotType) {
                case RobotType.HERO:
                    img_alive = topwidget.blue_hero;
                    img_dead = topwidget.gray_hero;
                    break;
                case RobotType.SAPPER:
                    img_alive = topwidget.blue_sapper;
                    img_dead = topwidget.gray_sapper;
                    break;
                case RobotType.AIRPLANE:
                    img_alive = topwidget.blue_airPlane;
                    img_dead = topwidget.gray_airPlane;
                    break;
                case RobotType.GUARD:
                    img_alive = topwidget.blue_guard;
                    img_dead = topwidget.gray_guard;
                    break;
                default:
                    img_alive = topwidget.blue_infantry;
                    img_dead = topwidget.gray_infantry;
                    break;
            }
        }
    }
}
