/*
 * Marks a field and stores the name of another field that
 * VisualTransform.InitCopyTransformAttribute reads to fill it.
 */
using System;
using UnityEngine;
using GarreBex;

namespace UnityEngine
{
    public class CopyTransformAttribute : Attribute
    {
        public string FieldName
        {
            get;
            private set;
        }
        public CopyTransformAttribute(string fieldName)
        {
            FieldName = fieldName;
        }
    }
}
