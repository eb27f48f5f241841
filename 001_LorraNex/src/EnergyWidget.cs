using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Energy bar filled from rdata.cachePower against a fixed 60 maximum.
/// </summary>
public class EnergyWidget : MonoBehaviour {

    public Image imgslider;
    float m_energy;	//能量
    const float MaxEnergy = 60f;

    DataManager m_data;

    // Use this for initialization
    void Start () {
        // Non-zero start value makes the first Update refresh the bar even when cachePower is 0.
        m_energy = 0.1f;
        m_data = DataManager.Instance;
    }
	
	// Update is called once per frame
	void Update () {
        if (m_energy != m_data.rdata.cachePower)
        {
            m_energy = m_data.rdata.cachePower;
            // Not clamped; e.g. 30 gives 0.5, and Image.fillAmount itself clamps to 0..1.
            imgslider.fillAmount = m_energy / MaxEnergy;
        }
    }
}
