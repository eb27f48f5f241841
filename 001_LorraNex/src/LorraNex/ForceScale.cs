/*
 * Each frame sets this object's local scale to the inverse of its parent's, cancelling it: a
 * parent scale of 2 gives 0.5.
 */
using UnityEngine;

namespace LorraNex
{
    public class ForceScale : MonoBehaviour
    {
        // Update is called once per frame
        void Update()
        {
            transform.localScale = new Vector3(1 / transform.parent.localScale.x,
                1 / transform.parent.localScale.y, 
                1 / transform.parent.localScale.z);
        }
    }
}
