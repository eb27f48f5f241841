/// <summary>
/// Common data for every rune state: owning rune, logic and remote codes, rune type and countdown.
/// </summary>
public class BaseRuneState:GameServiceObject
{
    public AttackRune parent;
    public byte logicState = 0;
    public byte remoteState = 0;
    public byte runeType = 0;
    public float remain_time = 0;

    public BaseRuneState(AttackRune _parent)
    {
        parent = _parent;
    }
}
