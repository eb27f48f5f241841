using UnityEngine;
using UnityEngine.UI;

public class SoundWidget : MonoBehaviour
{
    public Slider slider;
    
    // Use this for initialization
    void Start()
    {
        slider.onValueChanged.AddListener(OnSliderValueChange);
    }

    /// <summary>
    /// Slider changes arrive here but have no effect.
    /// </summary>
    void OnSliderValueChange(float newVal)
    {
    }
}
