/*
 * Animates one popup image. The creator picks its sprite with PreSetSprite right after
 * instantiating it. Start then grows it from 0.3 to full size, fades it out and destroys it.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class MiddlePopupItem : MonoBehaviour
{
    public Sprite spSmallAttackRune;
    public Sprite spBigAttackRune;
    public Sprite spBonusRecover;
    public Sprite spBonusDefense;

    void Start()
    {
        Image img = this.gameObject.GetComponent<Image>();
        transform.localScale = Vector3.one * 0.3f;
        Sequence seq = DOTween.Sequence();
        // An elastic grow over 0.5 s is followed by a 3 s linear fade to alpha 0, 3.5 s in all,
        // which ends inside the 4 s destroy delay.
        seq.Append(transform.DOScale(1f, 0.5f).SetEase(Ease.OutElastic));
        seq.Append(img.DOFade(0, 3).SetEase(Ease.Linear));
        Destroy(this.gameObject, 4);
    }

    public void PreSetSprite(string type)
    {
        Image img = this.gameObject.GetComponent<Image>();
        if(type == "SmallAttackRune")
        {
            img.sprite = spSmallAttackRune;
        }
        else if (type == "BigAttackRune")
        {
            img.sprite = spBigAttackRune;
        }
        else if (type == "BonusRecover")
        {
            img.sprite = spBonusRecover;
        }
        else if (type == "BonusDefense")
        {
            img.sprite = spBonusDefense;
        }

        // Unknown type names keep the prefab sprite but are still resized to native size and made
        // fully opaque before Start's fade begins.
        img.SetNativeSize();
        img.color = new Color(1, 1, 1, 1);
    }
}
