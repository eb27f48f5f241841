/*
 * Holds the main canvas and battle panel references and exposes the last constructed instance
 * through a static property.
 */
using UnityEngine;

public class UIManager : MonoBehaviour {

    //单例
    private static UIManager m_instance;

    public GameObject mainCanvas;

    //整个战场界面
    public GameObject battlePanel;

    public UIManager()
    {
        m_instance = this;
    }

    public static UIManager Instance
    {
        get
        {
            return m_instance;
        }
    }

}
