using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class LevelUpShow : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        // Floats the label up 50 units while fading it over one second, then destroys it.
        transform.DOMoveY(transform.position.y + 50, 1);
        gameObject.GetComponent<Text>().DOFade(0, 1).OnComplete(HideLabel);
    }

    // Update is called once per frame
    void Update()
    {
    }

    private void HideLabel()
    {
        Destroy(gameObject);
    }
}
