/*
 * Plays the post-match UI as a DOTween sequence built in the constructor. It can first show the
 * level-4 warning panel for 2.5 s, then a tie, victory or failure image for 3.5 s, and finally the
 * result panel filled with DataManager's ResultInfo. Prefabs are loaded from Resources once and
 * instantiated under the main canvas. m_curObj holds the latest spawned object so Release can
 * destroy it.
 */
using UnityEngine;
using DG.Tweening;
using LorraNex;

public class ResultSequence
{
    private DataManager m_data;
    private Transform m_parent;

    private const string victoryPath = "Prefabs/ResultPrefab/ImgVictory";
    private const string failedPath = "Prefabs/ResultPrefab/ImgFailed";
    private const string tiePath = "Prefabs/ResultPrefab/ImgTie";
    private const string warningLevel4Path = "Prefabs/WarningPanel/WarningPanel_Level4";
    private const string resultPanelPath = "Prefabs/ResultPrefab/ResultPanel";
    private GameObject prefabVictory;
    private GameObject prefabFailed;
    private GameObject prefabTie;
    private GameObject prefabWarningLevel4;
    private GameObject prefabResultPanel;

    private Sequence m_seq;
    private GameObject m_curObj;

    public ResultSequence()
    {
        m_data = DataManager.Instance;
        m_parent = UIManager.Instance.mainCanvas.transform;

        prefabVictory = Resources.Load(victoryPath) as GameObject;
        prefabFailed = Resources.Load(failedPath) as GameObject;
        prefabTie = Resources.Load(tiePath) as GameObject;
        prefabWarningLevel4 = Resources.Load(warningLevel4Path) as GameObject;
        prefabResultPanel = Resources.Load(resultPanelPath) as GameObject;

        m_seq = DOTween.Sequence();
        if (m_data.WarningLevel4)
        {
            m_seq.AppendCallback(OnWarningLevel4);
            m_seq.AppendInterval(2.5f);
            // The flag is cleared once the warning is queued, so the warning plays once each time
            // it is raised.
            m_data.WarningLevel4 = false;
        }
        m_seq.AppendCallback(OnPlayResultImage);
        m_seq.AppendInterval(3.5f);
        m_seq.AppendCallback(OnShowResultPanel);

    }

    public void Release()
    {
        // Only a sequence that is still playing is rewound with Goto(0) and then killed.
        if (m_seq != null && m_seq.IsPlaying())
        {
            m_seq.Goto(0);
            m_seq.Kill();
            m_seq = null;
        }

        if (m_curObj != null)
        {
            Object.Destroy(m_curObj);
        }
    }

    void OnWarningLevel4()
    {
        m_curObj = Object.Instantiate(prefabWarningLevel4, m_parent, false);
    }

    void OnPlayResultImage()
    {
        // Tie is tested first, so a tie never shows the victory image; any winner other than the
        // client's team shows the failed image.
        if (m_data.WinTeamID == GameWinType.Tie)
        {
            m_curObj = Object.Instantiate(prefabTie, m_parent, false);
        }
        else if (m_data.WinTeamID == m_data.ClientTeamID)
        {
            m_curObj = Object.Instantiate(prefabVictory, m_parent, false);
        }
        else
        {
            m_curObj = Object.Instantiate(prefabFailed, m_parent, false);
        }
    }

    void OnShowResultPanel()
    {
        // Replacing m_curObj here means a later Release destroys the result panel.
        m_curObj = Object.Instantiate(prefabResultPanel, m_parent, false);
        ResultPanel script = m_curObj.GetComponent<ResultPanel>();
        script.SetResultData(m_data.ResultInfo);
    }
}
