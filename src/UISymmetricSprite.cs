/*
 * A sprite widget that draws its atlas image twice, the second copy mirrored, across a horizontal
 * or vertical axis through the widget's middle; it can also draw the image once. UpdateUVs copies
 * the sprite's inner and outer rects and shaves the outer rect along the mirror axis. It then
 * stores them as UVs, converting them first if the atlas works in pixels. OnFill forces that
 * refresh, then writes two half-size quads (8 vertices) or one full quad (4 vertices) in unit
 * space, with a matching number of colours. MakePixelPerfect sizes the transform from outerUV, so
 * it depends on the same UpdateUVs path.
 */
using UnityEngine;

/// <summary>
/// Sprite that mirrors its atlas image around its centre, horizontally or vertically.
/// </summary>

[ExecuteInEditMode]
[AddComponentMenu("NGUI/UI/Sprite (Symmetry)")]
public class UISymmetricSprite : UISprite
{
    /// <summary>
    /// Chooses which half holds the upright image and which holds the mirrored copy in OnFill; it
    /// also chooses the axis that UpdateUVs shaves.
    /// </summary>
    [HideInInspector][SerializeField] private Direction style = Direction.Left;

    /// <summary>
    /// When false, OnFill emits a single unmirrored quad and ignores style.
    /// </summary>
    public bool m_Symmetric = true;

    public enum Direction
    {
        Left,
        Right,
        Up,
        Down
    }

    public Direction Style
    {
        get
        {
            return style;
        }
        set
        {
            if (style != value)
            {
                style = value;
                // Only a real change marks the widget dirty, so assigning the same value costs no
                // rebuild.
                MarkAsChanged();
            }
        }
    }

    /// <summary>
    /// Last inner and outer sprite rects copied by UpdateUVs, in the atlas's own coordinate units;
    /// comparing against them decides whether UVs must be rebuilt.
    /// </summary>
    protected Rect mInner = new Rect();
    protected Rect _Outer = new Rect();
    private Rect mTrimOuter = new Rect();

    [HideInInspector][SerializeField] private bool mLeftTrim = false;
    [HideInInspector][SerializeField] private bool mRightTrim = false;
    [HideInInspector][SerializeField] private bool mTopTrim = false;
    [HideInInspector][SerializeField] private bool mBottomTrim = false;

    protected Vector3 mScale = Vector3.one;
    /// <summary>
    /// Set by the mOuter setter whenever the cached outer rect changes. UpdateUVs clears it after
    /// rebuilding, so the outer comparison is skipped until the next change.
    /// </summary>
    protected bool mOuterChanged = true;

    [HideInInspector][SerializeField] private int mTrimValue = 1;

    /// <summary>
    /// UV of the outer black rectangle.
    /// </summary>

    public Rect outerUV { get { UpdateUVs(false); return mOuterUV; } }

    /// <summary>
    /// Writes through this setter raise mOuterChanged. UpdateUVs edits _Outer directly afterwards,
    /// so those edits do not raise it.
    /// </summary>
    protected Rect mOuter { get { return _Outer; } set { if (_Outer != value) { _Outer = value; mOuterChanged = true; } } }

    /// <summary>
    /// Sprite's border -- it's the distance from the inner rect to the outer rect of the sprite.
    /// </summary>

    public override Vector4 border
    {
        get
        {
            UISpriteData sp = GetAtlasSprite();
            if (sp == null) return base.border;

            Rect o = sp.outer;
            Rect i = sp.inner;
            Texture tex = mainTexture;

            if (atlas.coordinates == UIAtlas.Coordinates.TexCoords && tex != null)
            {
                o = NGUIMath.ConvertToPixels(o, tex.width, tex.height, true);
                i = NGUIMath.ConvertToPixels(i, tex.width, tex.height, true);
            }

            // Each component is the gap between matching inner and outer edges, scaled by
            // pixelSize; e.g. outer xMin 0 and inner xMin 10 gives 10 on that side.
            return new Vector4(i.xMin - o.xMin, i.yMin - o.yMin, o.xMax - i.xMax, o.yMax - i.yMax) * atlas.pixelSize;
        }
    }

    public override Vector2 pivotOffset
    {
        get
        {
            // x and y stay 0 for the top-left pivot. Values are fractions of the unit quad OnFill
            // emits (x 0..1, y 0..-1); e.g. Center yields (-0.5, 0.5) and BottomRight yields (-1,
            // 1).
            Vector2 offsetResult = Vector2.zero;
            UIWidget.Pivot p = pivot;

            //left, right
            if (p == UIWidget.Pivot.Top ||
                p == UIWidget.Pivot.Center ||
                p == UIWidget.Pivot.Bottom)
            {
                offsetResult.x = -0.5f;
            }
            else if (p == UIWidget.Pivot.TopRight ||
                p == UIWidget.Pivot.Right ||
                p == UIWidget.Pivot.BottomRight)
            {
                offsetResult.x = -1f;
            }

            //top,bottom
            if (p == UIWidget.Pivot.Left ||
                p == UIWidget.Pivot.Center ||
                p == UIWidget.Pivot.Right)
            {
                offsetResult.y = 0.5f;
            }
            else if (p == UIWidget.Pivot.BottomLeft ||
                p == UIWidget.Pivot.Bottom ||
                p == UIWidget.Pivot.BottomRight)
            {
                offsetResult.y = 1f;
            }

            return offsetResult;
        }
    }

    public override void UpdateUVs(bool force)
    {
        Vector3 s = cachedTransform.localScale;

        // A scale change alone only marks the widget changed; it does not force UV recomputation
        // below.
        if (NGUIMath.ApproximatelyChanged(s, mScale))
        {
            mScale = s;
            mChanged = true;
        }

        if (GetAtlasSprite() != null)
        {
            // Rebuilds when forced, when the sprite's inner rect moved, or when the outer rect was
            // flagged and differs; OnFill always passes true.
            if (force ||
                NGUIMath.ApproximatelyNotEqual(mInner, mSprite.inner) ||
                (mOuterChanged && NGUIMath.ApproximatelyNotEqual(mOuter, mSprite.outer)))
            {
                Texture tex = mainTexture;

                if (tex != null)
                {
                    mInner = mSprite.inner;
                    mOuter = mSprite.outer;

                    // Rect.xMin's setter keeps xMax fixed, so the two steps trim one unit off each
                    // side of the mirror axis; e.g. x 10..50 becomes 11..50 and then 11..49. The
                    // vertical branch does the same to yMin and yMax.
                    if (style == Direction.Left|| style == Direction.Right)
                    {
                        _Outer.xMin += 1;
                        _Outer.width -= 1;
                    }
                    else
                    {
                        _Outer.yMin += 1;
                        _Outer.height -= 1;
                    }

                    // Cleared after the shave so the shaved _Outer, which no longer equals
                    // sprite.outer, does not cause a rebuild on every later call.
                    mOuterChanged = false;
                    mInnerUV = mInner;
                    mOuterUV = mOuter;

                    // UVs must be 0..1 texture fractions, so pixel-based atlases are converted
                    // here. Tex-coord atlases are copied as they are.
                    if (atlas.coordinates == UIAtlas.Coordinates.Pixels)
                    {
                        mOuterUV = NGUIMath.ConvertToTexCoords(mOuterUV, tex.width, tex.height);
                        mInnerUV = NGUIMath.ConvertToTexCoords(mInnerUV, tex.width, tex.height);
                    }
                }
            }
        }
    }

    public override void MakePixelPerfect()
    {
        Texture tex = mainTexture;
        Vector3 scale = cachedTransform.localScale;

        if (tex != null)
        {
            // Reading outerUV runs UpdateUVs(false) first. The scale becomes the shaved outer size
            // in pixels, times pixelSize, rounded, with the old sign kept so flips survive.
            Rect o = NGUIMath.ConvertToPixels(outerUV, tex.width, tex.height, true);
            float pixelSize = atlas.pixelSize;

            scale.x = Mathf.RoundToInt(o.width * pixelSize) * Mathf.Sign(scale.x);
            scale.y = Mathf.RoundToInt(o.height * pixelSize) * Mathf.Sign(scale.y);
            scale.z = 1f;

            cachedTransform.localScale = scale;
        }

        // Full size including padding. Its parity decides whether a centred pivot needs a
        // half-pixel offset.
        int x = Mathf.RoundToInt(Mathf.Abs(scale.x) * (1f + mSprite.paddingLeft + mSprite.paddingRight));
        int y = Mathf.RoundToInt(Mathf.Abs(scale.y) * (1f + mSprite.paddingTop + mSprite.paddingBottom));

        Vector3 pos = cachedTransform.localPosition;

        pos.z = Mathf.RoundToInt(pos.z);

        // With an odd width and a horizontally centred pivot, the position goes to .5 so both
        // edges fall on whole pixels; e.g. width 5 at x 3.2 becomes 3.5, giving edges 1.0 and 6.0.
        if (x % 2 == 1 && (pivot == Pivot.Top || pivot == Pivot.Center || pivot == Pivot.Bottom)) pos.x = Mathf.Floor(pos.x) + 0.5f;
        else pos.x = Mathf.Round(pos.x);

        if (y % 2 == 1 && (pivot == Pivot.Left || pivot == Pivot.Center || pivot == Pivot.Right)) pos.y = Mathf.Ceil(pos.y) - 0.5f;
        else pos.y = Mathf.Round(pos.y);

        cachedTransform.localPosition = pos;
    }

    /// <summary>
    /// Virtual function called by the UIPanel that fills the buffers.
    /// </summary>
    public override void OnFill(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols)
    {
        // Update the UVs if necessary
        UpdateUVs(true);

        // tl and br are the minimum and maximum corners of the outer UV rect. Below, the upright
        // mapping puts uv yMax at the widget's top edge (y = 0).
        Vector2 tl = new Vector2(mOuterUV.xMin, mOuterUV.yMin);
        Vector2 br = new Vector2(mOuterUV.xMax, mOuterUV.yMax);
        if (m_Symmetric)
        {
            // Both horizontal styles split at x = 0.5 with identical vertices and differ only in
            // UV order. Here the right half is upright and the left half repeats it mirrored, so
            // the two halves meet at matching texels.
            if (style == Direction.Left)
            {
                verts.Add(new Vector3(1f, 0f, 0f));
                verts.Add(new Vector3(1f, -1f, 0f));
                verts.Add(new Vector3(0.5f, -1f, 0f));
                verts.Add(new Vector3(0.5f, 0f, 0f));

                verts.Add(new Vector3(0.5f, 0f, 0f));
                verts.Add(new Vector3(0.5f, -1f, 0f));
                verts.Add(new Vector3(0f, -1f, 0f));
                verts.Add(new Vector3(0f, 0f, 0f));

                uvs.Add(br);
                uvs.Add(new Vector2(br.x, tl.y));
                uvs.Add(tl);
                uvs.Add(new Vector2(tl.x, br.y));

                uvs.Add(new Vector2(tl.x, br.y));
                uvs.Add(tl);
                uvs.Add(new Vector2(br.x, tl.y));
                uvs.Add(br);
            }

            else if (style == Direction.Right)
            {
                // Same vertices as Left, with the UV sets swapped: the left half is upright and
                // the right half is the mirrored copy.
                verts.Add(new Vector3(1f, 0f, 0f));
                verts.Add(new Vector3(1f, -1f, 0f));
                verts.Add(new Vector3(0.5f, -1f, 0f));
                verts.Add(new Vector3(0.5f, 0f, 0f));

                verts.Add(new Vector3(0.5f, 0f, 0f));
                verts.Add(new Vector3(0.5f, -1f, 0f));
                verts.Add(new Vector3(0f, -1f, 0f));
                verts.Add(new Vector3(0f, 0f, 0f));

                uvs.Add(new Vector2(tl.x, br.y));
                uvs.Add(tl);
                uvs.Add(new Vector2(br.x, tl.y));
                uvs.Add(br);

                uvs.Add(br);
                uvs.Add(new Vector2(br.x, tl.y));
                uvs.Add(tl);
                uvs.Add(new Vector2(tl.x, br.y));
            }
            else if (style == Direction.Up)
            {
                // Split at y = -0.5: the top half maps the image upright and the bottom half flips
                // it vertically.
                verts.Add(new Vector3(0f, 0f, 0f)); 
                verts.Add(new Vector3(1f, 0f, 0f)); 
                verts.Add(new Vector3(1f, -0.5f, 0f));
                verts.Add(new Vector3(0f, -0.5f, 0f));

                verts.Add(new Vector3(0f, -0.5f, 0f));
                verts.Add(new Vector3(1f, -0.5f, 0f));
                verts.Add(new Vector3(1f, -1f, 0f));
                verts.Add(new Vector3(0f, -1f, 0f));

                uvs.Add(new Vector2(tl.x, br.y));                
                uvs.Add(br);                
                uvs.Add(new Vector2(br.x, tl.y));  
                uvs.Add(tl);

                uvs.Add(tl);
                uvs.Add(new Vector2(br.x, tl.y));
                uvs.Add(br);
                uvs.Add(new Vector2(tl.x, br.y));
            }
            else if (style == Direction.Down)
            {
                // Same split as Up, with the flip reversed: the top half is flipped and the bottom
                // half upright.
                verts.Add(new Vector3(0f, 0f, 0f));
                verts.Add(new Vector3(1f, 0f, 0f));
                verts.Add(new Vector3(1f, -0.5f, 0f));
                verts.Add(new Vector3(0f, -0.5f, 0f));

                verts.Add(new Vector3(0f, -0.5f, 0f));
                verts.Add(new Vector3(1f, -0.5f, 0f));
                verts.Add(new Vector3(1f, -1f, 0f));
                verts.Add(new Vector3(0f, -1f, 0f));

                uvs.Add(tl);
                uvs.Add(new Vector2(br.x, tl.y));
                uvs.Add(br);
                uvs.Add(new Vector2(tl.x, br.y));

                uvs.Add(new Vector2(tl.x, br.y));
                uvs.Add(br);
                uvs.Add(new Vector2(br.x, tl.y));
                uvs.Add(tl);
            }
        }
        else
        {
            // One quad over the whole unit square with the whole outer UV rect, unmirrored.
            verts.Add(new Vector3(1f, 0f, 0f));
            verts.Add(new Vector3(1f, -1f, 0f));
            verts.Add(new Vector3(0f, -1f, 0f));
            verts.Add(new Vector3(0f, 0f, 0f));

            uvs.Add(br);
            uvs.Add(new Vector2(br.x, tl.y));
            uvs.Add(tl);
            uvs.Add(new Vector2(tl.x, br.y));
        }

        // Fill the buffer with the quad for the sprite
        for (int i = 0; i < (m_Symmetric ? 8 : 4); ++i) cols.Add(drawingColor);
    }

    /// <summary>
    /// Sprite's dimensions used for sizing.
    /// </summary>
    public Rect TrimOuter { get { return mTrimOuter; } set { mTrimOuter = value;  } }

    /// <summary>
    /// The four trim flags and trimValue only mark the widget dirty when their value really
    /// changes. Their effect on geometry comes through TrimSpriteRect.
    /// </summary>
    public bool leftTrim 
    {
        get { return mLeftTrim; } 
        set 
        { 
            if (mLeftTrim != value)
            {
                mLeftTrim = value;
                MarkAsChanged();
            }
        } 
    }

    public bool rightTrim 
    {
        get { return mRightTrim; } 
        set 
        { 
            if (mRightTrim != value)
            {
                mRightTrim = value;
                MarkAsChanged();
            }
        } 
    }

    public bool topTrim 
    {
        get { return mTopTrim; } 
        set 
        {
            if (mTopTrim != value)
            {
                mTopTrim = value;
                MarkAsChanged();
            }
        }
    }

    public bool bottomTrim 
    {
        get { return mBottomTrim; } 
        set 
        {
            if (mBottomTrim != value) 
            {
                mBottomTrim = value;
                MarkAsChanged();
            }
        }
    }

    /// <summary>
    /// Amount, in the outer rect's units, removed from each enabled trim side.
    /// </summary>
    public int trimValue 
    {
        get { return mTrimValue; } 
        set 
        {
            if (mTrimValue != value)
            {
                mTrimValue = value;
                MarkAsChanged();
            }
        }
    }

    /// <summary>
    /// Rebuilds mTrimOuter from the cached outer rect, so trims never accumulate across calls; e.g.
    /// outer x 0..40 with left and right trims of 2 gives 2..38.
    /// </summary>
    protected void TrimSpriteRect()
    {
        // start with has outer border value as default
        mTrimOuter = mOuter;
        if (leftTrim)
        {
            // The xMin setter keeps xMax fixed, so only the left edge moves inward.
            mTrimOuter.xMin += trimValue;
        }
        if (rightTrim)
        {
            // Shrinking the width moves only the right edge, which is applied after any left trim.
            mTrimOuter.width -= trimValue;
        }
        if (topTrim)
        {
            // Like xMin, this moves only the yMin edge and keeps yMax.
            mTrimOuter.yMin += trimValue;
        }
        if (bottomTrim)
        {
            // Shrinking the height moves only the yMax edge, which is applied after any yMin trim.
            mTrimOuter.height -= trimValue;
        }
    }
}
