/*
 * Lets the user pick a webcam and start or stop capture on VideoPanel. The button acts on
 * m_bPlaying, which Update copies from VideoPanel.IsPlaying. So the label, dropdown lock and
 * signal image follow the panel's actual state rather than the click.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class VideoCaptureWidget : MonoBehaviour
{
    public Dropdown dropdown;
    public Button btnStart;
    public Image imgSig;

    VideoPanel videoPanel;

    bool m_bPlaying = false;

    // Use this for initialization
    void Start()
    {
        videoPanel = VideoPanel.Instance;
        
        btnStart.onClick.AddListener(OnBtnClick_Start);
    }

    private void OnEnable()
    {
        // The device list is rebuilt each time the widget is enabled, picking up cameras attached
        // since the last time.
        dropdown.options.Clear();
        dropdown.captionText.text = string.Empty;
        WebCamDevice[] devs = WebCamTexture.devices;

        // With no devices the dropdown stays empty and the caption blank.
        if (devs != null && devs.Length > 0)
        {
            for (int i = 0; i < devs.Length; i++)
            {
                List<string> op = new List<string>();
                op.Add(devs[i].name);

                dropdown.AddOptions(op);
            }

            dropdown.value = 0;
            dropdown.captionText.text = dropdown.options[0].text;
        }
    }

    void OnBtnClick_Start()
    {
        if (m_bPlaying == false)
        {
            // The caption text is passed as the device name, so it must match a WebCamDevice name.
            videoPanel.StartCapture(dropdown.captionText.text);
        }
        else
        {
            videoPanel.StopCapture();
        }
    }

    void Update()
    {
        if (m_bPlaying != videoPanel.IsPlaying)
        {
            m_bPlaying = videoPanel.IsPlaying;
            Text text = btnStart.transform.Find("Text").GetComponent<Text>();

            if (m_bPlaying == true)
            {
                dropdown.interactable = false;
                imgSig.gameObject.SetActive(true);

                text.text = "Close";
            }
            else
            {
                dropdown.interactable = true;
                imgSig.gameObject.SetActive(false);

                text.text = "Open";
            }
        }
    }
}
