/*
 * Forwards slider changes to RobotInput.MouseSensitive, the multiplier applied to mouse deltas
 * before they are sent.
 */
using UnityEngine;
using UnityEngine.UI;

public class MouseSensitiveWidget : MonoBehaviour
{
    public Slider sensitiveSlider;
    
    RobotInput robotInput;
    // Use this for initialization
    void Start()
    {
        // Instance is assigned in RobotInput's Awake, which runs before this Start.
        robotInput = RobotInput.Instance;

        sensitiveSlider.onValueChanged.AddListener(OnSliderValueChange_Sensitive);
    }

    void OnSliderValueChange_Sensitive(float sens)
    {
        robotInput.MouseSensitive = sens;
    }
}
