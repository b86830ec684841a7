/// <summary>
/// Plain data record holding an int direction and three float fields.
/// </summary>
public class LineStruct
{
    public int dir;
    public float t1;
    public float t2;
    public float degree;//倍数
};
