/*
 * Stores an arrow's direction and material as plain integers behind setters and getters that check
 * no range; both read 0 until set.
 */
using UnityEngine;

//一个箭头的静态信息：方向（MainGame中directions的下标0-3），形态（0普通 1反向）
public class Arrow {
    private int direction;
    private int material;

    public void SetDirection(int direction)
    {
        this.direction = direction;
    }

    public void SetMaterial(int material)
    {
        this.material = material;
    }

    public int GetDirection()
    {
        return direction;
    }

    public int GetMaterial()
    {
        return material;
    }
}
