/*
 * Shows a short stack of coloured text lines. Messages arrive through AddMessage, either called
 * directly or routed from the main loop's UI_SHOW_MESSAGE. Each message becomes a prefab instance
 * under this transform, and a queue keeps at most three alive by destroying the oldest first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MessageWidget : MonoBehaviour
{
    /// <summary>
    /// Holds items in creation order, so the head is the oldest one on screen.
    /// </summary>
    Queue<GameObject> m_que = new Queue<GameObject>();

    public GameObject prefabMessageItem;

    public Color colorWhite;
    public Color colorRed;
    public Color colorGreen;

    public const int COLOR_WHITE = 0;
    public const int COLOR_RED = 1;
    public const int COLOR_GREEN = 2;

    void Start()
    {
        ThreadPool.MainLoop.RegisterMessage(MsgID.UI_SHOW_MESSAGE, (System.Action<string, int>)OnAddMessage);
    }

    void OnAddMessage(string msg, int color)
    {
        AddMessage(msg, color);
    }

    void Update()
    {
        
    }

    public void AddMessage(string msg, int color)
    {
        // With three shown, a fourth call destroys the first before adding, so the count stays at
        // three.
        if(m_que.Count >= 3)
        {
            GameObject msgobj = m_que.Dequeue();
            Destroy(msgobj);
        }

        GameObject obj = Instantiate(prefabMessageItem, this.transform, false);

        m_que.Enqueue(obj);
        // The prefab needs a child named "Text" with a Text component, or this line throws.
        Text msgtext = obj.transform.Find("Text").GetComponent<Text>();

        // Codes other than 0, 1 and 2 leave the prefab's own text colour.
        switch(color)
        {
            case COLOR_WHITE:
                msgtext.color = colorWhite;
                break;
            case COLOR_RED:
                msgtext.color = colorRed;
                break;
            case COLOR_GREEN:
                msgtext.color = colorGreen;
                break;
        }

        msgtext.text = msg;
    }
}
