// Stand-in for NGUI's rect classes (UIRect, UIWidget, UIPanel, UIRoot): alpha, colour, size, pivot
// and simple anchors. Nothing is drawn; a widget's final alpha is its own times its parents'.
using UnityEngine;

public class UIRect : MonoBehaviour
{
    public class AnchorPoint
    {
        public Transform target;
        public float absolute;
    }

    public AnchorPoint leftAnchor = new AnchorPoint();
    public AnchorPoint rightAnchor = new AnchorPoint();
    public AnchorPoint bottomAnchor = new AnchorPoint();
    public AnchorPoint topAnchor = new AnchorPoint();

    [SerializeField] protected float mAlpha = 1f;

    public virtual float alpha
    {
        get { return mAlpha; }
        set { mAlpha = value; }
    }

    /// <summary>The alpha multiplied by every parent rect's alpha.</summary>
    public float finalAlpha
    {
        get
        {
            Transform p = transform.parent;
            UIRect parentRect = null;
            for (; p != null && parentRect == null; p = p.parent) parentRect = p.GetComponent<UIRect>();
            return alpha * (parentRect == null ? 1f : parentRect.finalAlpha);
        }
    }

    public bool isAnchored
    {
        get { return leftAnchor.target != null || rightAnchor.target != null || bottomAnchor.target != null || topAnchor.target != null; }
    }

    /// <summary>Keeps an anchored rect at its offsets from the anchor targets.</summary>
    public void Update()
    {
        if (!isAnchored) return;
        Vector3 pos = transform.position;
        // Only one horizontal and one vertical anchor are used, by absolute offset, and the rect
        // is never resized. NGUI applies every side, adds relative offsets and stretches the
        // widget.
        AnchorPoint x = leftAnchor.target != null ? leftAnchor : rightAnchor;
        AnchorPoint y = bottomAnchor.target != null ? bottomAnchor : topAnchor;
        if (x.target != null) pos.x = x.target.position.x + x.absolute;
        if (y.target != null) pos.y = y.target.position.y + y.absolute;
        transform.position = pos;
    }
}

public class UIWidget : UIRect
{
    public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

    [SerializeField] protected Color mColor = Color.white;
    [SerializeField] protected Pivot mPivot = Pivot.Center;
    [SerializeField] protected int mWidth = 100;
    [SerializeField] protected int mHeight = 100;
    protected bool mChanged = true;

    public Transform cachedTransform { get { return transform; } }

    public Color color
    {
        get { return mColor; }
        set { mColor = value; MarkAsChanged(); }
    }

    public override float alpha
    {
        get { return mColor.a; }
        set { mColor.a = value; MarkAsChanged(); }
    }

    public Color drawingColor
    {
        get { Color c = mColor; c.a = finalAlpha; return c; }
    }

    public Pivot pivot
    {
        get { return mPivot; }
        set { mPivot = value; MarkAsChanged(); }
    }

    public virtual int width
    {
        get { return mWidth; }
        set { mWidth = value; MarkAsChanged(); }
    }

    public virtual int height
    {
        get { return mHeight; }
        set { mHeight = value; MarkAsChanged(); }
    }

    public virtual Texture mainTexture { get { return null; } }
    public virtual Vector4 border { get { return Vector4.zero; } }

    /// <summary>(0, 0) for a top-left pivot to (1, 1) for bottom-right.</summary>
    public virtual Vector2 pivotOffset
    {
        get
        {
            int p = (int)mPivot;
            // Here y grows downward, so the top row gives 0 and the bottom row gives 1. NGUI's
            // pivot offset gives 1 for the top row and 0 for the bottom.
            return new Vector2((p % 3) * 0.5f, (p / 3) * 0.5f);
        }
    }

    public void MarkAsChanged() { mChanged = true; }

    /// <summary>Snaps the widget to whole pixels.</summary>
    public virtual void MakePixelPerfect()
    {
        Vector3 pos = cachedTransform.localPosition;
        // Only the position is rounded here; NGUI's MakePixelPerfect also rounds the local scale.
        cachedTransform.localPosition = new Vector3(Mathf.Round(pos.x), Mathf.Round(pos.y), Mathf.Round(pos.z));
    }
}

public class UIPanel : UIRect
{
}

public class UIRoot : MonoBehaviour
{
}
