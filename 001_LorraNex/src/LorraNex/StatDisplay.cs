/*
 * Name-and-value row. InitStatDisplay sets the label text and sets the value format and target
 * value on a TextStepper, and RefreshDisplay later animates toward that value over a given
 * duration, so Init must come first.
 */
using UnityEngine;
using UnityEngine.UI;

namespace LorraNex
{
    public class StatDisplay : MonoBehaviour
    {
        public Text nameLabel;
        public TextStepper valueLabel;

        /// <summary>
        /// Init the stat display.
        /// </summary>
        /// <param name="_name">name. </param>
        /// <param name="_value">value</param>
        /// <param name="_format">format(normal/time).</param>
        public void InitStatDisplay(string _name, float _value, string _format)
        {
            // Any format other than "normal" or "time" leaves the stepper's current format
            // unchanged.
            switch (_format)
            {
                case "normal":
                    valueLabel.valueFormat = TextStepper.ValueFormat.Normal;
                    break;
                case "time":
                    valueLabel.valueFormat = TextStepper.ValueFormat.TimeFormat;
                    break;
            }
            nameLabel.text = _name;
            valueLabel.FinalValue = _value;

        }

        public void RefreshDisplay(float _duration)
        {
            valueLabel.PlayStepper(_duration);
        }
    }
}
