/*
 * Shows a hit marker for codes 0 to 3 (up, left, down, right) by cloning that direction's template
 * under this widget and destroying the copy 2.5 seconds later. Any other code does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class HitHintWidget : MonoBehaviour {

    public GameObject RedBloodLayer;

    public GameObject HitUp;
    public GameObject HitLeft;
    public GameObject HitDown;
    public GameObject HitRight;

    // Use this for initialization
    void Start () {
	}

    // 受击效果
    public void PlayHitEffect(int dir)
    {
        GameObject _go = null;
        switch (dir)
        {
            case 0:
                _go = HitUp;
                break;
            case 1:
                _go = HitLeft;
                break;
            case 2:
                _go = HitDown;
                break;
            case 3:
                _go = HitRight;
                break;
        }
        if (_go == null)
        {
            return;
        }
        // Clones the template rather than toggling it, so quick hits show as separate, overlapping
        // copies.
        GameObject _goClone = Instantiate(_go, transform, false);
        Destroy(_goClone, 2.5f);
    }
}
