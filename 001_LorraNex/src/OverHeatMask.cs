/*
 * Flashes an overheat overlay. PlayEffect stops any running tween, moves the mask to first
 * sibling, makes the image fully opaque and fades it out with DOTween. Meanwhile, Update times how
 * long bPlaying stays set.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class OverHeatMask : MonoBehaviour {

    public Image imgOverHeat;

    private float m_time;
    private bool bPlaying;

    void Start () {

        // Starts fully transparent, so nothing shows until PlayEffect runs.
        imgOverHeat.color = new Color(1f, 1f, 1f, 0f);
    }
	
	void Update ()
    {
        if (bPlaying)
        {
            m_time += Time.deltaTime;

            if (m_time > 1.1f)
            {
                bPlaying = false;
                m_time = 0f;
            }
        }
    }

    public void PlayEffect()
    {
        // Killing the old tween first lets a repeat call restart the fade from full opacity.
        imgOverHeat.DOKill();

        transform.SetAsFirstSibling();
        imgOverHeat.color = new Color(1f, 1f, 1f, 1f);
        // The fade runs 2 s, though bPlaying clears after 1.1 s.
        imgOverHeat.DOFade(0f, 2f);
        m_time = 0f;
        bPlaying = true;
    }
}
