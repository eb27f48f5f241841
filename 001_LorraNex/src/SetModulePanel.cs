/*
 * Settings panel that plays a scale-in tween when enabled and keeps
 * DataManager.IsSettingPanelOpening true while enabled, which pauses RobotInput's sending.
 * ButtonClick children toggle its objList entries.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class SetModulePanel : MonoBehaviour
{
    public Button[] btnList;
    public GameObject[] objList;

    public GameObject settingPanel;

    public Text textVersion;

    [HideInInspector]
    public Color colorGreen = new Color(0.675f, 1.0f, 0.631f);

    DataManager m_data;

    void Awake()
    {
        // Fetched in Awake because OnEnable runs before Start and needs it.
        m_data = DataManager.Instance;
    }

    // Use this for initialization
    void Start()
    {
        textVersion.text = m_data.Version;
    }

    private void OnEnable()
    {
        settingPanel.transform.localScale = Vector3.one * 0.4f;
        settingPanel.transform.DOScale(1.0f, 0.5f).SetEase(Ease.OutExpo);
        m_data.IsSettingPanelOpening = true;
    }

    private void OnDisable()
    {
        m_data.IsSettingPanelOpening = false;
    }
}
