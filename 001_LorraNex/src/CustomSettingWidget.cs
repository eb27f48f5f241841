/*
 * Opens and closes a custom settings widget. One button instantiates the prefab under the battle
 * panel's right slice, and a second click destroys it, with the label switching between "Close"
 * and "Open".
 */
using UnityEngine;
using UnityEngine.UI;

public class CustomSettingWidget : MonoBehaviour
{
    public Button btnOpen;
    private Text m_btnOpenText;

    public GameObject prefabCustomWidget;
    Transform transParent;

    GameObject m_customWidget;

    // Use this for initialization
    void Start()
    {
        transParent = GameObject.Find("Canvas/BattlePanel/RightSlice").transform;
        m_btnOpenText = btnOpen.transform.Find("Text").GetComponent<Text>();
        btnOpen.onClick.AddListener(OnBtn_Open);
    }
    
    void OnBtn_Open()
    {
        if (m_customWidget == null)
        {
            // Passing false keeps the prefab's local layout relative to the new parent rather than
            // its world position.
            m_customWidget = Instantiate(prefabCustomWidget, transParent, false);
            m_btnOpenText.text = "Close";
        }
        else
        {
            Destroy(m_customWidget);
            m_btnOpenText.text = "Open";
        }
    }
}
