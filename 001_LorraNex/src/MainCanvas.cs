/*
 * Handles keyboard shortcuts on the main canvas. Tab shows the scoreboard while held, Escape
 * toggles the settings panel, and Return drives the GM command box. Both panels are created
 * through UIWidgetFactory the first time they are needed and are reused after that. Return either
 * opens the box with a slide-up tween or sends its text, which closes the box with a slide-down
 * tween.
 */
using UnityEngine;
using UnityEngine.Video;
using UnityEngine.UI;
using DG.Tweening;

public class MainCanvas : MonoBehaviour
{
    public GameObject videoPanel;
    public GameObject battlePanel;
    [HideInInspector]
    public GameObject gmGroundEntity;
    public GameObject prefGMGround;
    GameObject tabPanel;
    GameObject setModulePanel;
    
    InputField m_field;
    Button sendBtn;
    DataManager m_dataMgr;
    /// <summary>
    /// Cleared on each accepted Return press and set again only in OnOpenGMGroundEnd and
    /// OnCloseEnd, so Return is ignored while the box is sliding.
    /// </summary>
    bool bReturnEffect = true;

    // Use this for initialization
    void Start()
    {
        bReturnEffect = true;
        m_dataMgr = DataManager.Instance;
        videoPanel.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        battlePanel.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
    }
    // Update is called once per frame
    void Update()
    {
        // The scoreboard shows while Tab is held.
        if (tabPanel == null)
        {
            tabPanel = UIWidgetFactory.CreateTabPanel();
        }
        tabPanel.SetActive(Input.GetKey(KeyCode.Tab));

        // Escape opens and closes the settings.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (setModulePanel == null)
            {
                setModulePanel = UIWidgetFactory.CreateSetModulePanel();
            }
            setModulePanel.SetActive(!setModulePanel.activeSelf);
        }

        // Return opens the GM box, and sends its command once the box is open.
        if (bReturnEffect && Input.GetKeyDown(KeyCode.Return))
        {
            bReturnEffect = false;
            if (gmGroundEntity == null) OnOpenGMGround();
            else OnSendGMClicked();
        }
    }

    void OnOpenGMGround()
    {
        gmGroundEntity = Instantiate<GameObject>(prefGMGround, transform, false);
        // Expects the prefab's first child to hold the InputField and its second child the send
        // Button.
        m_field = gmGroundEntity.transform.GetChild(0).GetComponent<InputField>();
        sendBtn = gmGroundEntity.transform.GetChild(1).GetComponent<Button>();
        sendBtn.onClick.AddListener(OnSendGMClicked);
        m_field.ActivateInputField();

        Sequence doSe = DOTween.Sequence();
        // This is a relative move: the box slides up 115.5 units from where it was placed, and
        // OnCloseGMGround slides it down by the same amount.
        doSe.Append(gmGroundEntity.transform.DOMoveY(115.5f, 0.3f).SetRelative().SetEase(Ease.OutBack)).OnComplete(OnOpenGMGroundEnd);
    }

    void OnOpenGMGroundEnd()
    {
        bReturnEffect = true;
    }

    void OnCloseGMGround()
    {
        Sequence doSe = DOTween.Sequence();
        doSe.Append(gmGroundEntity.transform.DOMoveY(-115.5f, 0.3f).SetRelative().SetEase(Ease.InBack));
        doSe.SetLoops(1, LoopType.Restart).OnComplete(OnCloseEnd);
    }

    void OnCloseEnd()
    {
        Destroy(gmGroundEntity);
        gmGroundEntity = null;
        bReturnEffect = true;

    }
    void OnSendGMClicked()
    {
        // An empty box is closed instead of sent, and that close also re-enables Return.
        if (m_field.text.Length <= 0)
        {
            OnCloseGMGround();
            return;
        }

        Debug.Log("Send: " + m_field.text);

        GameMangerCommand pdata = new GameMangerCommand();
        string str = m_field.text;
        m_field.text = string.Empty;
        // The command travels in a fixed 128-byte field. UTF-8 bytes are copied up to that length,
        // so longer text is cut to its first 128 bytes and shorter text leaves the rest zero.
        pdata.cmd = new byte[128];
        byte[] bytes = System.Text.Encoding.UTF8.GetBytes(str);
        System.Array.Copy(bytes, pdata.cmd, System.Math.Min(bytes.Length, pdata.cmd.Length));
        byte[] data = ProtoManager.StructToBytes(pdata);
        NetManager.Instance.SendProto(ProtoDef.GMCommand, data);
        OnCloseGMGround();
    }
}
