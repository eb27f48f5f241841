/*
 * Loops a radial fill on an Image while timerActive: each cycle the fill grows from 0 toward 1
 * over timerLimit seconds while alpha falls from 1 toward 0.
 */
using UnityEngine;
using UnityEngine.UI;

namespace LorraNex
{
    public class RadialFillEffect : MonoBehaviour
    {
        float timer;
        public Image image;
        public float timerLimit = 20f;

        public bool timerActive = true;

        void Update()
        {
            if (timerActive)
            {
                timer += Time.deltaTime;

                // At the limit the timer resets without a fill update, so the next frame restarts
                // the cycle from near empty.
                if (timer >= timerLimit)
                {
                    timer = 0;
                }
                else
                {
                    UpdateFill();
                }
            }
        }

        void UpdateFill()
        {
            image.fillAmount = timer / timerLimit;
            image.color = new Color(image.color.r, image.color.g, image.color.b, 1 - (timer / timerLimit));
        }
    }

}
