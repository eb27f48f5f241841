/// <summary>
/// Holds one parsed CSV row from BuffConfig: the key matched by BuffFactory's sprite tables, the
/// id, the display flag, the countdown length (remainTime) and optional params. Vector4_Color keeps
/// 0–255 RGB ints with a 0–1 float alpha.
/// </summary>
public class BuffConfigItem
{
    public string buffKey;
    public int buffId;
    public string buffType;
    public string description;
    public string imgSource;

    public bool bShow;
    public Vector4_Color color;

    // Buff CD 属性
    public int commonExist;
    public int remainTime;

    public float param1;
    public float param2;
    public float param3;

}

public class Vector4_Color
{
    public int r;
    public int g;
    public int b;
    public float a;
    public Vector4_Color()
    {
        r = 0;
        g = 0;
        b = 0;
        a = 0;
    }
    public Vector4_Color(int _r, int _g, int _b, float _a)
    {
        r = _r;
        g = _g;
        b = _b;
        a = _a;
    }
}
