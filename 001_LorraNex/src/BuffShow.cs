using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// buff 显示脚本
/// </summary>
public class BuffShow : MonoBehaviour 
{
	[HideInInspector]
	public int buffID;

	[HideInInspector]
	public int speedAngle;
	
	public Image imgBack;
	public Image imgBuff;
	public Text buffText;

    public float ExistTime;
    public float LeftTime;
    DataManager m_data;

    /// <summary>
    /// The rotation speed is fixed here in degrees per second and overrides any value set in the
    /// inspector.
    /// </summary>
    void Awake()
	{
		speedAngle =60;
	}

	// Use this for initialization
	void Start ()
    {
        m_data = DataManager.Instance;
        // Pops in from 40% to full size over 0.5 s.
        transform.localScale = Vector3.one * 0.4f;

		transform.DOScale(1f, 0.5f).SetEase(Ease.OutExpo);
	}

	// Update is called once per frame
	void Update () 
	{
        //control the background image rotate
		imgBack.transform.Rotate(Vector3.back * speedAngle* Time.deltaTime);
		// Counts up from spawn; nothing in this class reads it.
		ExistTime += Time.deltaTime;
	}

	
}
