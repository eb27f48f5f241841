/*
 * Plays the death display under a given parent. The constructor loads the warning and
 * destroyed-panel prefabs and queues a DOTween sequence; when rdata.sigWarningLevel3 is set, it
 * shows the warning and waits 2.5 seconds before showing the destroyed panel. Release kills the
 * sequence and destroys whichever panels it created.
 */
using UnityEngine;
using DG.Tweening;

public class RobotDeathSequence
{
    private Transform m_parent;
    private DataManager m_data;

    const string prefabWarningPath = "Prefabs/WarningPanel/WarningPanel_Level3";
    const string prefabDeathPath = "Prefabs/DestroyedPanel/DestroyedPanel";

    private GameObject prefabWarningLevel3;
    private GameObject prefabDestroyPanel;

    private GameObject warningLevel3;
    private GameObject destroyPanel;
    private Sequence m_seq;

    public RobotDeathSequence(Transform parent)
    {
        m_parent = parent;
        m_data = DataManager.Instance;
        prefabWarningLevel3 = Resources.Load(prefabWarningPath) as GameObject;
        prefabDestroyPanel = Resources.Load(prefabDeathPath) as GameObject;

        Sequence seq = m_seq = DOTween.Sequence();
        if (m_data.rdata.sigWarningLevel3)
        {
            seq.AppendCallback(OnWarningLevel3);
            //wait 2.5 seconds
            seq.AppendInterval(2.5f);
            // The flag is cleared while the sequence is being built, so a later sequence shows no
            // warning unless the flag is set again.
            m_data.rdata.sigWarningLevel3 = false;
        }
        seq.AppendCallback(OnShowDeathPanel);
    }

    public void Release()
    {
        m_seq.Kill();
        if(warningLevel3 != null)
        {
            Object.Destroy(warningLevel3);
        }
        if (destroyPanel != null)
        {
            Object.Destroy(destroyPanel);
        }
    }

    private void OnWarningLevel3()
    {
        warningLevel3 = Object.Instantiate(prefabWarningLevel3, m_parent, false);
    }

    private void OnShowDeathPanel()
    {
        destroyPanel = Object.Instantiate(prefabDestroyPanel, m_parent, false);
    }
}
