using UnityEngine;

/// <summary>
/// Holds speeds and forward/back offsets of plus or minus 100 on z, but Update does nothing with
/// them.
/// </summary>
public class FrameShowWidget : MonoBehaviour
{
    public float moveSpeed;
    public float rotateSpeed;

    private RectTransform rectTrans;
    private Vector3 m_vecMaxForward = new Vector3(0, 0, 100);
    private Vector3 m_vecMaxBack = new Vector3(0, 0, -100);

    // Use this for initialization
    void Start () {
        rectTrans = this.GetComponent<RectTransform>();
	}
	
	// Update is called once per frame
	void Update () {
    }
}
