/*
 * Creates separate Transforms that share a source's parent and local position, rotation and scale,
 * for calculations that should not move the real object. InitCopyTransformAttribute scans an
 * object's instance fields for CopyTransformAttribute and, when the named field holds a live
 * GameObject, stores a fresh copy of its Transform in the marked field.
 */
using UnityEngine;
using GarreBex.Unity;
using int32 = System.Int32;
using System;
using System.Reflection;
using GarreBex;
namespace UnityEngine
{
    /// <summary>
    /// 用于在实体在做数据运算时产生一个与实体匹配的变换实体==>它们具有相同的位置,角度，缩放
    /// </summary>
    public class VisualTransform
    {
        Transform visual = null;
        public static Transform Copy(Transform transform)
        {
            // Parenting comes before copying the local values, so they are read in the same parent
            // space as the source's.
            Transform trans = new GameObject().transform;
            trans.SetParent(transform.parent);
            trans.localPosition = transform.localPosition;
            trans.localEulerAngles = transform.localEulerAngles;
            trans.localScale = transform.localScale;
            return trans;
        }
        public static Transform CopyState(GameObject gameObject)
        {
            return CopyState(gameObject.transform);
        }
        public static Transform CopyState(Transform transform)
        {
            Transform temp = Copy(transform);
            // Example: a source named Enemy yields a copy named Enemy(Sync).
            temp.name = transform.name + "(Sync)";
            return temp;
        }
        public static void InitCopyTransformAttribute(object obj)
        {
            //找在obj字段中是否标记CopyTransformAttribute
            FieldInfo[] fieldInfos = System.Array.FindAll(obj.GetType().GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance),
                x => x.HasCustomAttribute<CopyTransformAttribute>());

            foreach (var fieldInfo in fieldInfos)
            {
                CopyTransformAttribute copyTransform = fieldInfo.FindAttribute<CopyTransformAttribute>();
                FieldInfo findField = obj.GetType().GetField(copyTransform.FieldName, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
                // A missing field name is logged and skipped; the marked fields after it are still set.
                if (findField == null)
                {
                    Debug.Log("Filed Named : " + copyTransform.FieldName + " is Non-existent");
                    continue;
                }
                object findFieldObj = findField.GetValue(obj);
                // Other values in the named field, including a Transform, are skipped without a
                // log.
                if (findFieldObj is GameObject)
                {
                    // Uses Unity's overloaded null check, so a destroyed GameObject also counts as
                    // null and is skipped.
                    if ((findFieldObj as GameObject) == null)
                    {
                        Debug.Log("Field Named : " + findField.Name + " is Null");
                        continue;
                    }
                    Transform visualTransform = CopyState((findFieldObj as GameObject).transform);
                    // The marked field must accept a Transform; for example,
                    // [CopyTransform("target")] on a Transform field shadow, with target holding
                    // Enemy, sets shadow to Enemy(Sync).
                    fieldInfo.SetValue(obj, visualTransform);
                }
            }
        }
    }

}
