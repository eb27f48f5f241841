/*
 * Shows one robot module's online flag as a labelled frame. Init stores the module type and index
 * and writes the label. Update then reads the matching flag from DataManager's robotModule each
 * frame and restyles the frame only when that flag changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class DeviceItem : MonoBehaviour
{
    public Image img_frame;
    public Text txt_label;

    /// <summary>
    /// moduleType selects which robotModule flag is watched, and index picks the element for the
    /// array-backed types.
    /// </summary>
    byte moduleType;
    int index;
    /// <summary>
    /// Last flag seen, compared each frame so sprites and colors are reassigned only on a change.
    /// </summary>
    bool status;

    DataManager m_data;

    private void Update()
    {
        UpdateIsOffline();
    }

    /// <summary>
    /// Init must run before the first Update, since m_data is assigned there.
    /// </summary>
    void UpdateIsOffline()
    {
        bool refresh = false;
        // Strike, shooterDetect, blood and rfid are arrays read at index, so index must be below
        // their lengths. UWB, camera and WiFi are single flags and ignore index. An unknown type
        // falls to default and never refreshes.
        switch (moduleType)
        {
            case TypeDefine.HitDevice:// hit
                if (status != m_data.rdata.robotModule.strike[index])
                {
                    status = m_data.rdata.robotModule.strike[index];
                    refresh = true;
                }
                break;
            case TypeDefine.ShootSpeedDevice:// shoot speed
                if (status != m_data.rdata.robotModule.shooterDetect[index])
                {
                    status = m_data.rdata.robotModule.shooterDetect[index];
                    refresh = true;
                }
                break;
            case TypeDefine.HpDevice:// hp
                if (status != m_data.rdata.robotModule.blood[index])
                {
                    status = m_data.rdata.robotModule.blood[index];
                    refresh = true;
                }
                break;
            case TypeDefine.RFIDDevice://rfid
                if (status != m_data.rdata.robotModule.rfid[index])
                {
                    status = m_data.rdata.robotModule.rfid[index];
                    refresh = true;
                }
                break;
            case TypeDefine.UWBDevice://uwb
                if (status != m_data.rdata.robotModule.uwb)
                {
                    status = m_data.rdata.robotModule.uwb;
                    refresh = true;
                }
                break;
            case TypeDefine.Camera:// camera
                if (status != m_data.rdata.robotModule.camera)
                {
                    status = m_data.rdata.robotModule.camera;
                    refresh = true;
                }
                break;
            case TypeDefine.WifiDevice://wifi
                if (status != m_data.rdata.robotModule.wifiModule)
                {
                    status = m_data.rdata.robotModule.wifiModule;
                    refresh = true;
                }
                break;
            default:
                break;
        }

        // Nothing changed this frame, so the current sprite and color stay.
        if (refresh == false)
        {
            return;
        }

        // A true flag gets the green frame and green text, and false gets the red frame and red
        // text.
        if (status)
        {
            img_frame.sprite = SpritesManager.GetSprite_Static("map_textframe_green2");
            txt_label.color = Color.green;
        }
        else
        {
            img_frame.sprite = SpritesManager.GetSprite_Static("map_textframe_red2");
            txt_label.color = Color.red;
        }

    }

    /// <summary>
    /// number is zero-based and every label shows it plus one, so number 0 gives a label ending in
    /// 1, including the single-flag types.
    /// </summary>
    public void Init(byte _modelType, int number)
    {
        m_data = DataManager.Instance;
        moduleType = _modelType;
        index = number;

        switch (moduleType)
        {
            case TypeDefine.HitDevice://hit
                txt_label.text = "装甲" + (number + 1);
                break;
            case TypeDefine.ShootSpeedDevice://shoot speed
                txt_label.text = "测速" + (number + 1);
                break;
            case TypeDefine.HpDevice://hp
                txt_label.text = "血条" + (number + 1);
                break;
            case TypeDefine.RFIDDevice:// rfid
                txt_label.text = "RFID" + (number + 1);
                break;
            case TypeDefine.UWBDevice://uwb
                txt_label.text = "UWB" + (number + 1);
                break;
            case TypeDefine.Camera://camera
                txt_label.text = "图传" + (number + 1);
                break;
            case TypeDefine.WifiDevice://wifi
                txt_label.text = "WIFI" + (number + 1);
                break;
            default:
                break;
        }
    }
}
