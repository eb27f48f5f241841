/*
 * Start and Update are empty, so the component adds no behaviour itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class WaitRescueMask : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {

    }
}
