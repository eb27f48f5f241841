/*
 * Toggles objList[buttonID] on the SetModulePanel two transform levels above this button, tinting
 * the button's image white when it hides the object and the panel's green when it shows it.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonClick : MonoBehaviour
{
    public int buttonID;

    public void OnBtnClick()
    {
        SetModulePanel modulePanel = transform.parent.parent.GetComponent<SetModulePanel>();

        // The target's current active flag sets the direction, so buttonID must be a valid index
        // into objList.
        if (modulePanel.objList[buttonID].gameObject.activeSelf == true)
        {
            modulePanel.objList[buttonID].gameObject.SetActive(false);
            gameObject.GetComponent<Image>().color = Color.white;
        }
        else
        {
            modulePanel.objList[buttonID].gameObject.SetActive(true);
            gameObject.GetComponent<Image>().color = modulePanel.colorGreen;
        }
    }
}
