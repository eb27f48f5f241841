/*
 * Spawns popups under this transform. Each Show method instantiates a prefab and configures it at
 * once: the first-blood popup gets a robot ID, and the others get a sprite key that
 * MiddlePopupItem maps to a sprite. Popups are independent, so several can overlap on screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class MiddlePopupWidget : MonoBehaviour
{
    public GameObject prefPopupItem;
    public GameObject prefPopupFirstBlood;

    void Start()
    {

    }

    public void ShowFirstBlood(int robotID)
    {
        // Uses its own prefab, which must carry MiddlePopupFirstBlood.
        GameObject obj = Instantiate(prefPopupFirstBlood, transform, false);
        MiddlePopupFirstBlood comp = obj.GetComponent<MiddlePopupFirstBlood>();
        comp.PreSetFirstBlood(robotID);
    }

    public void ShowSmallAttackRune()
    {
        GameObject obj = Instantiate(prefPopupItem, transform, false);
        MiddlePopupItem comp = obj.GetComponent<MiddlePopupItem>();
        // The key must match a string in PreSetSprite exactly, or the prefab sprite stays.
        comp.PreSetSprite("SmallAttackRune");
    }

    public void ShowBigAttackRune()
    {
        GameObject obj = Instantiate(prefPopupItem, transform, false);
        MiddlePopupItem comp = obj.GetComponent<MiddlePopupItem>();
        comp.PreSetSprite("BigAttackRune");
    }

    public void ShowBonusRecover()
    {
        GameObject obj = Instantiate(prefPopupItem, transform, false);
        MiddlePopupItem comp = obj.GetComponent<MiddlePopupItem>();
        comp.PreSetSprite("BonusRecover");
    }

    public void ShowBonusDefense()
    {
        GameObject obj = Instantiate(prefPopupItem, transform, false);
        MiddlePopupItem comp = obj.GetComponent<MiddlePopupItem>();
        comp.PreSetSprite("BonusDefense");
    }

}
