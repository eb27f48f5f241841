/*
 * Hides a warning text and image at Start by setting their alpha to zero. Play then sets the text
 * and triggers the TransitionalObject on this GameObject to show it.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class WarningWidget : MonoBehaviour
{
    public Text textWarning;
    public Image imgWarning;
    void Start()
    {
        // Only alpha changes here; the RGB set in the inspector is kept.
        Color c = textWarning.color;
        c.a = 0;
        textWarning.color = c;
        c = imgWarning.color;
        c.a = 0;
        imgWarning.color = c;
    }

    public void Play(string txt)
    {
        textWarning.text = txt;
        GetComponent<TransitionalObject>().TriggerTransition();
    }
}
