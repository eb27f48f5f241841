/*
 * Holds the shared alive and dead head sprites for each role and side; each TeamateHeadHP child
 * reads them through its parent.
 */
using UnityEngine;
using UnityEngine.UI;

public class TeamatesHP : MonoBehaviour
{
    public Sprite spHeroRedAlive;
    public Sprite spHeroBlueAlive;
    public Sprite spHeroDead;

    public Sprite spSapperRedAlive;
    public Sprite spSapperBlueAlive;
    public Sprite spSapperDead;

    public Sprite spInfantryRedAlive;
    public Sprite spInfantryBlueAlive;
    public Sprite spInfantryDead;
    void Start()
    {

    }
}
