/*
 * Draws a pie chart from shares added with AddData. Start builds one image per share added so far,
 * each rotated to begin where the earlier slices end, and Update grows each image's fill toward
 * its share.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class PieWidget : MonoBehaviour {
    public Color[] colors;
    public GameObject prefabImgPie;
    public GameObject piesView;

    private bool m_generate;
    private GameObject[] piesObj;

    private List<float> m_list = new List<float>();
	// Use this for initialization
	void Start () {
        m_generate = false;

        GeneratePie();
	}
	
	// Update is called once per frame
	void Update () {
	    if(m_generate && piesObj != null && m_list != null)
        {
            for(int i = 0; i < m_list.Count; i++)
            {
                if (piesObj[i] == null) continue;
                Image img = piesObj[i].GetComponent<Image>();
                if (img.fillAmount < m_list[i])
                {
                    // Fill grows by 0.4 × share per second and is clamped at the share, so every
                    // slice takes about 2.5 seconds: a 0.5 share grows at 0.2 per second.
                    if (img.fillAmount + 0.4f * m_list[i] * Time.deltaTime > m_list[i])
                    {
                        img.fillAmount = m_list[i];
                    }
                    else
                    {
                        img.fillAmount += 0.4f * m_list[i] * Time.deltaTime; 
                    }
                }
            }
        }
	}

    public void AddData(float percent)
    {
        m_list.Add(percent);
    }

    public void GeneratePie()
    {
        piesObj = new GameObject[m_list.Count];
        float angle = 0;
        for(int i = 0; i < m_list.Count; i++)
        {
            // Shares within 0.00001 of zero get no image and leave a null entry, which Update
            // skips.
            if (m_list[i] > -0.00001 && m_list[i] < 0.00001) continue;
            piesObj[i] = Instantiate(prefabImgPie, piesView.transform, false);
            Image img = piesObj[i].GetComponent<Image>();
            img.color = colors[i];
            // angle is the sum of the earlier shares: after shares 0.25 and 0.5, the third slice
            // is rotated 360 × 0.25 = 90 degrees.
            piesObj[i].transform.eulerAngles = new Vector3(0, 0, 360 * (1 - angle));
            angle += m_list[i];
        }
        m_generate = true;
    }
}
