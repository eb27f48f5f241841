/*
 * Fades its Image in over 1.5 s and out over 2 s, then destroys its object, which is 3.5 s in all,
 * the same as ResultSequence's wait after a result image.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ShowResultImage : MonoBehaviour
{
    Image img;

    // Use this for initialization
    void Start()
    {
        img = GetComponent<Image>();
        img.color = new Color(1, 1, 1, 0);
        Sequence seq = DOTween.Sequence();
        seq.Append(img.DOFade(1, 1.5f));
        seq.Append(img.DOFade(0, 2.0f));
        seq.AppendCallback(OnEnd);
    }

    void OnEnd()
    {
        Destroy(gameObject);
    }
}
