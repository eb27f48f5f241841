/*
 * Removes its own GameObject four seconds after Start runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupMessageItem : MonoBehaviour
{
    void Start()
    {
        Destroy(this.gameObject, 4);
    }
}
