// Stand-in for the Standard Assets image-effect base class: checks a shader and makes the effect's material.
using UnityEngine;

public class PostEffectsBase : MonoBehaviour
{
    /// <summary>The material for the shader, reused while it still uses that shader; null (and the effect disabled) without one.</summary>
    protected Material CheckShaderAndCreateMaterial(Shader s, Material m2Create)
    {
        if (s == null)
        {
            Debug.Log("Missing shader in " + ToString());
            enabled = false;
            return null;
        }
        if (s.isSupported && m2Create != null && m2Create.shader == s) return m2Create;
        if (!s.isSupported)
        {
            Debug.Log("The shader " + s.ToString() + " on effect " + ToString() + " is not supported on this platform!");
            enabled = false;
            return null;
        }
        return new Material(s) { hideFlags = HideFlags.DontSave };
    }
}
