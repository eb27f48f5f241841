/*
 * Fades the background image out over one second from Start, then destroys its own GameObject.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class RebirthMask : MonoBehaviour {

    public Image imgBk;

	// Use this for initialization
	void Start () {
        imgBk.DOFade(0f, 1f).OnComplete(OnRebirthComplete);
	}

    void OnRebirthComplete()
    {
        Destroy(gameObject);
    }
}
