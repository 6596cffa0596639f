// Stand-in for NGUI's sprite classes (UISprite, UIAtlas, UISpriteData): a sprite reads its rects
// from its atlas and fills one quad (scaled by fillAmount across) with its UVs and colour.
using System.Collections.Generic;
using UnityEngine;

public class UISpriteData
{
    public string name;
    public Rect outer;
    public Rect inner;
    public float paddingLeft, paddingRight, paddingTop, paddingBottom;
}

public class UIAtlas : MonoBehaviour
{
    public enum Coordinates { Pixels, TexCoords }

    public Coordinates coordinates = Coordinates.Pixels;
    public float pixelSize = 1f;
    public Texture texture;
    public List<UISpriteData> spriteList = new List<UISpriteData>();

    public UISpriteData GetSprite(string spriteName)
    {
        return spriteList.Find(s => s.name == spriteName);
    }
}

public class UISprite : UIWidget
{
    [SerializeField] UIAtlas mAtlas;
    [SerializeField] string mSpriteName = string.Empty;
    [SerializeField] float mFillAmount = 1f;
    protected UISpriteData mSprite;
    protected Rect mInnerUV, mOuterUV;

    public UIAtlas atlas
    {
        get { return mAtlas; }
        set { mAtlas = value; mSprite = null; MarkAsChanged(); }
    }

    public string spriteName
    {
        get { return mSpriteName; }
        set { mSpriteName = value; mSprite = null; MarkAsChanged(); }
    }

    public float fillAmount
    {
        get { return mFillAmount; }
        set { mFillAmount = Mathf.Clamp01(value); MarkAsChanged(); }
    }

    public override Texture mainTexture { get { return mAtlas == null ? null : mAtlas.texture; } }

    public UISpriteData GetAtlasSprite()
    {
        if (mSprite == null && mAtlas != null) mSprite = mAtlas.GetSprite(mSpriteName);
        return mSprite;
    }

    public virtual void UpdateUVs(bool force)
    {
        Texture tex = mainTexture;
        if (GetAtlasSprite() == null || tex == null) return;
        mOuterUV = mSprite.outer;
        mInnerUV = mSprite.inner;
        if (mAtlas.coordinates == UIAtlas.Coordinates.Pixels)
        {
            mOuterUV = NGUIMath.ConvertToTexCoords(mOuterUV, tex.width, tex.height);
            mInnerUV = NGUIMath.ConvertToTexCoords(mInnerUV, tex.width, tex.height);
        }
    }

    public virtual void OnFill(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols)
    {
        UpdateUVs(false);
        // The vertices span a unit square, from x 0 to fillAmount and y 0 to −1, whatever the
        // widget's width and height. NGUI sizes the quad by the widget's dimensions.
        verts.Add(new Vector3(mFillAmount, 0f, 0f));
        verts.Add(new Vector3(mFillAmount, -1f, 0f));
        verts.Add(new Vector3(0f, -1f, 0f));
        verts.Add(new Vector3(0f, 0f, 0f));
        float right = mOuterUV.xMin + mOuterUV.width * mFillAmount;
        uvs.Add(new Vector2(right, mOuterUV.yMax));
        uvs.Add(new Vector2(right, mOuterUV.yMin));
        uvs.Add(new Vector2(mOuterUV.xMin, mOuterUV.yMin));
        uvs.Add(new Vector2(mOuterUV.xMin, mOuterUV.yMax));
        for (int i = 0; i < 4; i++) cols.Add(drawingColor);
    }
}
