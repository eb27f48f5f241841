/*
 * Local mirror of one buff slot: its id, last countdown and created icon.
 */
using UnityEngine;

/// <summary>
/// BUFF栏中一个槽位的显示状态
/// </summary>
public class BuffSlotItem
{
    public int buffId;
    public float cdTime;
    public GameObject buffRef;
}
