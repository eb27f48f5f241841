/*
 * Publishes itself as the static HUD.Instance on Start, snaps its TransitionGroup to the start
 * state and deactivates itself. Show and Close trigger the group's transition and fade-out.
 */
using UnityEngine;

namespace LorraNex
{
    public class HUD : MonoBehaviour
    {
        public static HUD Instance;
        public TransitionGroup transitionGroup;

        void Start()
        {
            Instance = this;
            transitionGroup.JumpToStart();
            gameObject.SetActive(false);
        }

        public void Show()
        {
            transitionGroup.TriggerGroupTransition();
        }

        public void Close()
        {
            transitionGroup.TriggerGroupFadeOut();
        }
    }
}
