// Stand-in for NGUI's helpers: NGUITools.AddChild, the NGUIMath calls the scripts make, and
// BetterList.
using UnityEngine;

public static class NGUITools
{
    /// <summary>Instantiates the prefab under the parent with a reset local position, rotation
    /// and scale, on the parent's layer.</summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        // This throws on a null parent. NGUI's own AddChild still instantiates and returns the
        // copy, only unparented.
        GameObject go = Object.Instantiate(prefab, parent.transform);
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;
        go.transform.localScale = Vector3.one;
        go.layer = parent.layer;
        return go;
    }
}

public static class NGUIMath
{
    public static Rect ConvertToPixels(Rect rect, int width, int height, bool round)
    {
        Rect final = new Rect(rect.xMin * width, (1f - rect.yMax) * height, rect.width * width, rect.height * height);
        if (round)
        {
            final = new Rect(Mathf.Round(final.x), Mathf.Round(final.y), Mathf.Round(final.width), Mathf.Round(final.height));
        }
        return final;
    }

    public static Rect ConvertToTexCoords(Rect rect, int width, int height)
    {
        if (width == 0 || height == 0) return rect;
        return new Rect(rect.xMin / width, 1f - rect.yMax / height, rect.width / width, rect.height / height);
    }

    public static bool ApproximatelyChanged(Vector3 a, Vector3 b) { return a != b; }

    public static bool ApproximatelyNotEqual(Rect a, Rect b)
    {
        return Mathf.Abs(a.x - b.x) > 1e-4f || Mathf.Abs(a.y - b.y) > 1e-4f
            || Mathf.Abs(a.width - b.width) > 1e-4f || Mathf.Abs(a.height - b.height) > 1e-4f;
    }
}

public class BetterList<T>
{
    public T[] buffer = new T[8];
    public int size;

    public T this[int i]
    {
        get { return buffer[i]; }
        set { buffer[i] = value; }
    }

    public void Add(T item)
    {
        if (size == buffer.Length) System.Array.Resize(ref buffer, size * 2);
        buffer[size++] = item;
    }

    public void Clear() { size = 0; }
}
