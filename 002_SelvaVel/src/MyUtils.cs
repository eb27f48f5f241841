/// <summary>
/// Small value holders: Vector2Struct, an integer pair copied by value, and Vector4_Color, a class
/// holding integer r, g and b and a float a.
/// </summary>
public struct Vector2Struct
{
    public int x;
    public int y;

    public Vector2Struct(int _x, int _y)
    {
        x = _x; y = _y;
    }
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
