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
    /// The slider sets the master volume.
    /// </summary>
    void OnSliderValueChange(float newVal)
    {
        AudioListener.volume = newVal;
    }
}
