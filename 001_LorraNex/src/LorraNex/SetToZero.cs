/*
 * Resets this object's local position to the origin once, at start.
 */
using UnityEngine;

namespace LorraNex
{
    public class SetToZero : MonoBehaviour
    {
        void Start()
        {
            transform.localPosition = Vector3.zero;
        }
    }
}
