// Stand-in for the NGUI-style tween components: alpha (of a CanvasGroup, else of a Graphic),
// local position, local scale and local rotation (Euler angles), each between `from` and `to`.
using AppGame.App;
using UnityEngine;
using UnityEngine.UI;

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    protected override void OnUpdate(float factor)
    {
        float alpha = from + (to - from) * factor;
        // looked up without making one on a blank prefab part
        CanvasGroup[] groups = GetComponents<CanvasGroup>();
        if (groups.Length > 0)
        {
            groups[0].alpha = alpha;
            return;
        }
        Graphic[] graphics = GetComponents<Graphic>();
        if (graphics.Length > 0)
        {
            Color c = graphics[0].color;
            c.a = alpha;
            graphics[0].color = c;
        }
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float factor)
    {
        transform.localPosition = Vector3.LerpUnclamped(from, to, factor);
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    protected override void OnUpdate(float factor)
    {
        transform.localScale = Vector3.LerpUnclamped(from, to, factor);
    }
}

public class TweenRotation : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float factor)
    {
        transform.localRotation = Quaternion.Euler(Vector3.LerpUnclamped(from, to, factor));
    }
}
