using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// buff 显示脚本
/// </summary>
public class BuffShowWithSpine : MonoBehaviour
{

    public Image BorderImage;
    public Image InnerImage;

    private int m_buffID;
    public int BuffID
    {
        get
        {
            return m_buffID;
        }
        set
        {
            m_buffID = value;
        }
    }
    /// <summary>
    /// Spins the border at 60° per second.
    /// </summary>
    int speedAngle;

    public float ExistTime;

    void Awake()
    {
        speedAngle = 60;
    }

    // Use this for initialization
    void Start()
    {
        // The same 0.4 to 1 pop-in as the other buff views.
        transform.localScale = Vector3.one * 0.4f;

        transform.DOScale(1f, 0.5f).SetEase(Ease.OutExpo);
    }

    // Update is called once per frame
    void Update()
    {
        //control the background image rotate
        BorderImage.transform.Rotate(Vector3.back * speedAngle * Time.deltaTime);
        ExistTime += Time.deltaTime;
    }


}
