/*
 * Runs the robot self-check screen. Each frame it mirrors DataManager's pause flag in the text
 * colors and caption, and adds zero to three trailing dots to the caption every 0.33 s while not
 * paused. It also shows a random hint line every 3 s and fills a progress image from the
 * preparation countdown. Hints come from a text file read once in Start.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 自检界面控制脚本
/// </summary>
public class SelfCheckingWidget : MonoBehaviour
{
    public Text textHint;
    public Text textCheckRobot;
    public Image imgSlider;
    DataManager m_data;

    float pointTime = 0;
    /// <summary>
    /// Starts at -1 so the first tick advances to 0 and shows the caption without dots.
    /// </summary>
    int pointNum = -1;

    bool isPaused;

    List<string> m_hintList = new List<string>();
    /// <summary>
    /// Starting above the 3 s threshold makes the first hint appear on the first frame.
    /// </summary>
    float m_hintTime = HINT_CHANGE_TIME;
    const float HINT_CHANGE_TIME = 3.1f;
    int m_lastIndex = -1;

    private void Start()
    {
        imgSlider.fillAmount = 0;
        m_data = DataManager.Instance;

        LoadHintTextConfig();

        isPaused = false;
    }

    private void Update()
    {
        if (isPaused != m_data.isPaused)
        {
            isPaused = m_data.isPaused;
            if (isPaused)
            {
                textHint.color = new Color(245f / 255, 205f / 255, 3f / 255);
                textCheckRobot.color = new Color(245f / 255, 205f / 255, 3f / 255);

                textCheckRobot.text = "技术暂停";
            }
            else
            {
                textHint.color = new Color(143f / 255, 1, 246f / 255);
                textCheckRobot.color = new Color(143f / 255, 1, 246f / 255);

                textCheckRobot.text = "机器人自检中";
            }
        }

        if (!isPaused)
        {
            pointTime += Time.deltaTime;
            if (pointTime > 0.33f)
            {
                pointTime = 0;
                pointNum += 1;
                pointNum = pointNum % 4;
                string strPoint = string.Empty;
                switch (pointNum)
                {
                    case 0:
                        strPoint = "机器人自检中"; break;
                    case 1:
                        strPoint = "机器人自检中."; break;
                    case 2:
                        strPoint = "机器人自检中.."; break;
                    case 3:
                        strPoint = "机器人自检中..."; break;
                }
                textCheckRobot.text = strPoint;
            }
        }

        m_hintTime += Time.deltaTime;
        if (m_hintTime >= 3)
        {
            m_hintTime = 0;
            if (m_hintList.Count > 0)
            {
                int randomIndex = 0;
                // Draws again when the same index repeats, except when only one hint exists, where
                // this would loop forever.
                do
                {
                    randomIndex = UnityEngine.Random.Range(0, m_hintList.Count);
                } while (randomIndex == m_lastIndex && m_hintList.Count > 1);
                m_lastIndex = randomIndex;
                textHint.text = m_hintList[randomIndex];
            }
        }
        
        // A countdown of 5 gives leftTime 10, so the fill grows at 1/14 per second until fill*15
        // truncates to 11.
        int leftTime = 15 - m_data.PrepareCountDownTime;
        int showTime = (int)(imgSlider.fillAmount * 15f);

        if (showTime <= leftTime)
        {
            imgSlider.fillAmount += 1.0f / 14 * Time.deltaTime;
        }

        // Once the countdown is back at 15 (leftTime 0) while the fill still shows 2 or more, the
        // fill resets to empty.
        if (Math.Abs(showTime - leftTime) >= 2 && leftTime == 0)
        {
            imgSlider.fillAmount = 0;
        }
    }

    private void LoadHintTextConfig()
    {
        string configPath = Application.dataPath + "/StreamingAssets/Config/CheckingRobot.txt";
        // Without the file the hint list stays empty and the hint text is never changed.
        if (!File.Exists(configPath))
        {
            return;
        }
        string[] allLines = File.ReadAllLines(configPath);
        for (int i = 0; i < allLines.Length; i++)
        {
            if (allLines[i] != string.Empty)
            {
                m_hintList.Add(allLines[i]);
            }
        }
    }
}
