/*
 * Fills public fields whose names start with u_ (in any case) with matching child objects under
 * this component's transform, using reflection and looking them up by name. The name lookup table
 * is built once, on the first matching field, and reused afterward.
 */
using System.Collections.Generic;
using System.Reflection; 
using UnityEngine;
public class AutoLoadMonoBehaviour: MonoBehaviour {
    protected Dictionary<string, Transform> listTransform;
    #region setFieldValue
    //在界面开始设置相关的变量
    private void FindAllChilds(Transform treeSource)
    {
        if (treeSource.childCount > 0)
        {
            for (int i = 0, len = treeSource.childCount; i < len; i++)
            {
                // Children are visited before their parent is added, and the first object with a
                // given name keeps its slot. Among duplicate names, the earliest one in
                // depth-first order wins.
                FindAllChilds(treeSource.GetChild(i));
            }
        }
        if (treeSource.gameObject.name.StartsWith("u_") && !listTransform.ContainsKey(treeSource.gameObject.name))
        {
            listTransform.Add(treeSource.gameObject.name, treeSource);
        }
    }

    //递归所有的field，如果有u_开头的字段指的设置到这个变量
    public void setFieldValue()
    {
        FieldInfo[] fields = this.GetType().GetFields();
        foreach (FieldInfo field in fields)
        {
            if (field.Name.ToLower().StartsWith("u_"))
            {
                if (listTransform == null)
                {
                    listTransform = new Dictionary<string, Transform>();
                    FindAllChilds(transform);
                }
                Transform findTransform;
                // The dictionary key must equal the field name exactly, including case, even
                // though the prefix test above ignores case.
                listTransform.TryGetValue(field.Name, out findTransform);
                if (findTransform != null)
                {
                    switch (field.FieldType.Name)
                    {
                        case "GameObject":
                            field.SetValue(this, findTransform.gameObject);
                            break;
                        case "Transform":
                            field.SetValue(this, findTransform);
                            break;
                        default:
                            // Any other field type gets that component from the object, or the
                            // Transform when the object has none.
                            Component component = findTransform.GetComponent(field.FieldType);
                            field.SetValue(this, ((component == null) ? findTransform : component));
                            break;

                    }
                }
            }
        }
    }
    #endregion
}
