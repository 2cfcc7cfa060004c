/*
 * Extension methods that expose the static UTween2 tween helpers on Transform, GameObject,
 * Material, Material[] and Camera, so callers can write target.DoMove(...) and get back the
 * UTween2.UTween2Path that UTween2 returns. Most methods forward their arguments unchanged. The
 * others do some work first: they read a starting value from the target (local scale, material
 * color, camera rect, field of view or orthographic size) or look up a default fade shader by
 * name. Every method takes a UTween2.MoveType and a completion callback, both passed through to
 * UTween2. The class holds no fields, so calls share no state here.
 */
using UnityEngine;
using System;
using GarreBex.Unity;

public static class UTween2Extensions
{
    /// <summary>
    /// Direction-and-distance form: the caller gives a direction vector and a scalar distance
    /// instead of an end point. How the two combine into a destination, and what useLocal changes,
    /// is left to UTween2.
    /// </summary>
    public static UTween2.UTween2Path DoMove(this Transform target, Vector3 direction, float distance, float time, UTween2.MoveType moveType, bool useLocal, System.Action onComplete = null)
    {
        return UTween2.DoMove(target, direction, distance, time, moveType, useLocal, onComplete);
    }

    public static UTween2.UTween2Path DoMove(this GameObject target, Vector3 direction, float distance, float time, UTween2.MoveType moveType, bool useLocal, System.Action onComplete = null)
    {
        return UTween2.DoMove(target, direction, distance, time, moveType, useLocal, onComplete);
    }

    /// <summary>
    /// Absolute-destination form; the end position goes to UTween2 as given.
    /// </summary>
    public static UTween2.UTween2Path DoMove(this Transform target, Vector3 desPosition, float time, UTween2.MoveType moveType, bool useLocal, System.Action onComplete = null)
    {
        return UTween2.DoMove(target, desPosition, time, moveType, useLocal, onComplete);
    }

    /// <summary>
    /// Only this overload defaults useLocal to false, so it alone can be called with just a
    /// destination, a time and a moveType.
    /// </summary>
    public static UTween2.UTween2Path DoMove(this GameObject target, Vector3 desPosition, float time, UTween2.MoveType moveType, bool useLocal = false, System.Action onComplete = null)
    {
        return UTween2.DoMove(target, desPosition, time, moveType, useLocal, onComplete);
    }

    /// <summary>
    /// The destination Transform is passed to UTween2 itself, so its position is not read at call
    /// time here.
    /// </summary>
    public static UTween2.UTween2Path DoMove(this Transform target, Transform destination, float time, UTween2.MoveType moveType, bool useLocal, System.Action onComplete = null)
    {
        return UTween2.DoMove(target, destination, time, moveType, useLocal, onComplete);
    }

    public static UTween2.UTween2Path DoMove(this GameObject target, Transform destination, float time, UTween2.MoveType moveType, bool useLocal, System.Action onComplete = null)
    {
        return UTween2.DoMove(target, destination, time, moveType, useLocal, onComplete);
    }

    /// <summary>
    /// Euler rotation without a start angle goes to a UTween2 overload that takes no source, which
    /// is separate from the nullable-start overload below.
    /// </summary>
    public static UTween2.UTween2Path DoRotate(this Transform target, Vector3 desAngle, float time, UTween2.MoveType moveType, bool useLerp, bool useLocal, System.Action onComplete = null)
    {
        return UTween2.DoRotate(target, desAngle, time, moveType, useLerp, useLocal, onComplete);
    }

    /// <summary>
    /// srcAngle is nullable, so a caller can pass null through this signature and let UTween2
    /// handle the missing start.
    /// </summary>
    public static UTween2.UTween2Path DoRotate(this Transform target, Vector3? srcAngle, Vector3 desAngle, float time, UTween2.MoveType moveType, bool useLerp, bool useLocal, System.Action onComplete = null)
    {
        return UTween2.DoRotate(target, srcAngle, desAngle, time, moveType, useLerp, useLocal, onComplete);
    }

    /// <summary>
    /// Unlike the Transform version, this calls the class's own GameObject overload with srcAngle
    /// set to null. A GameObject rotation with no start and one with an explicit null start
    /// therefore reach the same UTween2 call.
    /// </summary>
    public static UTween2.UTween2Path DoRotate(this GameObject target, Vector3 desAngle, float time, UTween2.MoveType moveType, bool useLerp, bool useLocal, System.Action onComplete = null)
    {
        return DoRotate(target, null, desAngle, time, moveType, useLerp, useLocal, onComplete);
    }

    public static UTween2.UTween2Path DoRotate(this GameObject target, Vector3? srcAngle, Vector3 desAngle, float time, UTween2.MoveType moveType, bool useLerp, bool useLocal, System.Action onComplete = null)
    {
        return UTween2.DoRotate(target, srcAngle, desAngle, time, moveType, useLerp, useLocal, onComplete);
    }

    /// <summary>
    /// The Quaternion overloads take no useLerp flag, unlike the Euler-angle ones.
    /// </summary>
    public static UTween2.UTween2Path DoRotate(this Transform target, Quaternion desQuaternion, float time, UTween2.MoveType moveType, bool useLocal, System.Action onComplete = null)
    {
        return UTween2.DoRotate(target, desQuaternion, time, moveType, useLocal, onComplete);
    }

    public static UTween2.UTween2Path DoRotate(this GameObject target, Quaternion desQuaternion, float time, UTween2.MoveType moveType, bool useLocal, System.Action onComplete = null)
    {
        return UTween2.DoRotate(target, desQuaternion, time, moveType, useLocal, onComplete);
    }

    public static UTween2.UTween2Path DoScale(this Transform target, Vector3 srcLocalScale, Vector3 desLocalScale, float time, UTween2.MoveType moveType, Action onComplete = null)
    {
        return UTween2.DoScale(target, srcLocalScale, desLocalScale, time, moveType, onComplete);
    }

    /// <summary>
    /// Reads the start from target.GetLocalScale() at call time, and moveType defaults to Linear.
    /// For example, if GetLocalScale() returns (1,1,1) and desLocalScale is (2,2,2), UTween2 gets
    /// src (1,1,1) and dest (2,2,2).
    /// </summary>
    public static UTween2.UTween2Path DoScale(this Transform target, Vector3 desLocalScale, float time, UTween2.MoveType moveType = UTween2.MoveType.Linear, Action onComplete = null)
    {
        return UTween2.DoScale(target, target.GetLocalScale(), desLocalScale, time, moveType, onComplete);
    }

    public static UTween2.UTween2Path DoScale(this GameObject target, Vector3 srcLocalScale, Vector3 desLocalScale, float time, UTween2.MoveType moveType, Action onComplete = null)
    {
        return UTween2.DoScale(target, srcLocalScale, desLocalScale, time, moveType, onComplete);
    }

    /// <summary>
    /// Same as the Transform form, but the start scale comes from the GameObject's own
    /// GetLocalScale.
    /// </summary>
    public static UTween2.UTween2Path DoScale(this GameObject target, Vector3 desLocalScale, float time, UTween2.MoveType moveType = UTween2.MoveType.Linear, Action onComplete = null)
    {
        return UTween2.DoScale(target, target.GetLocalScale(), desLocalScale, time, moveType, onComplete);
    }

    /// <summary>
    /// Alpha-only material tween on a GameObject. The overloads without containChild leave the
    /// choice of child objects to UTween2, while the containChild forms pass the flag through.
    /// </summary>
    public static UTween2.UTween2Path DoMaterialColor(this GameObject target, float desAlpha, float time, UTween2.MoveType moveType, System.Action onComplete = null)
    {
        return UTween2.DoMaterialColor(target, desAlpha, time, moveType, onComplete);
    }

    public static UTween2.UTween2Path DoMaterialColor(this GameObject target, float desAlpha, float time, UTween2.MoveType moveType, bool containChild, System.Action onComplete = null)
    {
        return UTween2.DoMaterialColor(target, desAlpha, time, moveType, containChild, onComplete);
    }

    public static UTween2.UTween2Path DoMaterialColor(this GameObject target, Color desColor, float time, UTween2.MoveType moveType, System.Action onComplete = null)
    {
        return UTween2.DoMaterialColor(target, desColor, time, moveType, onComplete);
    }

    public static UTween2.UTween2Path DoMaterialColor(this GameObject target, Color srcColor, Color desColor, float time, UTween2.MoveType moveType, System.Action onComplete = null)
    {
        return UTween2.DoMaterialColor(target, srcColor, desColor, time, moveType, onComplete);
    }

    /// <summary>
    /// Color[] forms hand UTween2 a whole array of destination colors; how they map onto the
    /// object's materials is decided there.
    /// </summary>
    public static UTween2.UTween2Path DoMaterialColor(this GameObject target, Color[] desColors, float time, UTween2.MoveType moveType, System.Action onComplete = null)
    {
        return UTween2.DoMaterialColor(target, desColors, time, moveType, onComplete);
    }

    public static UTween2.UTween2Path DoMaterialColor(this GameObject target, Color[] desColors, float time, UTween2.MoveType moveType, bool containChild, System.Action onComplete = null)
    {
        return UTween2.DoMaterialColor(target, desColors, time, moveType, containChild, onComplete);
    }

    /// <summary>
    /// Tweens each material from its current color to that color passed through AddAlpha with the
    /// matching desAlphas entry. desAlphas needs at least as many entries as materials, and
    /// materials must not be empty because element 0 is handled before the loop. onComplete goes
    /// only to material 0's tween and the rest get null. The returned UTween2Path values are
    /// discarded, so this overload returns nothing.
    /// </summary>
    public static void DoMaterialColor(this Material[] materials, float[] desAlphas, float time, UTween2.MoveType moveType, System.Action onComplete)
    {
        UTween2.DoMaterialColor(materials[0], materials[0].color, materials[0].color.AddAlpha(desAlphas[0]), time, moveType, onComplete);
        for (int i = 1; i < materials.Length; i++)
        {
            UTween2.DoMaterialColor(materials[i], materials[i].color, materials[i].color.AddAlpha(desAlphas[i]), time, moveType, null);
        }
    }

    /// <summary>
    /// The start is the material's color at call time, and the end is that same color after
    /// AddAlpha with desAlpha.
    /// </summary>
    public static UTween2.UTween2Path DoMaterialColor(this Material material, float desAlpha, float time, UTween2.MoveType moveType, System.Action onComplete)
    {
        Color targetColor = material.color.AddAlpha(desAlpha);
        return UTween2.DoMaterialColor(material, material.color, targetColor, time, moveType, onComplete);
    }

    /// <summary>
    /// The start color is read from material.color when the call is made.
    /// </summary>
    public static UTween2.UTween2Path DoMaterialColor(this Material material, Color desColor, float time, UTween2.MoveType moveType, System.Action onComplete)
    {
        return UTween2.DoMaterialColor(material, material.color, desColor, time, moveType, onComplete);
    }

    public static UTween2.UTween2Path DoMaterialColor(this Material material, Color srcColor, Color desColor, float time, UTween2.MoveType moveType, System.Action onComplete)
    {
        return UTween2.DoMaterialColor(material, srcColor, desColor, time, moveType, onComplete);
    }

    /// <summary>
    /// Looks up the shader named Transparent/Diffuse with Shader.Find on every call and passes it
    /// to UTween2. Shader.Find returns null when no shader of that name is loaded.
    /// </summary>
    public static UTween2.UTween2Path DoFade(this Transform target, float desAlpha, float time, UTween2.MoveType moveType, System.Action onComplete = null)
    {
        return UTween2.DoFade(target, Shader.Find("Transparent/Diffuse"), desAlpha, time, moveType, onComplete);
    }

    public static UTween2.UTween2Path DoFade(this Transform target, float srcAlpha, float desAlpha, float time, UTween2.MoveType moveType, System.Action onComplete = null)
    {
        return UTween2.DoFade(target, Shader.Find("Transparent/Diffuse"), srcAlpha, desAlpha, time, moveType, onComplete);
    }

    /// <summary>
    /// The explicit-shader forms let the caller supply the shader, so no name lookup happens here.
    /// </summary>
    public static UTween2.UTween2Path DoFade(this Transform target, Shader shader, float desAlpha, float time, UTween2.MoveType moveType, System.Action onComplete = null)
    {
        return UTween2.DoFade(target, shader, desAlpha, time, moveType, onComplete);
    }

    public static UTween2.UTween2Path DoFade(this Transform target, Shader shader, float srcAlpha, float desAlpha, float time, UTween2.MoveType moveType, System.Action onComplete = null)
    {
        return UTween2.DoFade(target, shader, srcAlpha, desAlpha, time, moveType, onComplete);
    }

    /// <summary>
    /// Starts from camera.rect, the normalized viewport rectangle. For example, going from full
    /// screen (0,0,1,1) to the left half forwards src (0,0,1,1) and dest (0,0,0.5,1).
    /// </summary>
    public static UTween2.UTween2Path DoCamRect(this Camera camera, Rect desRect, float time, UTween2.MoveType moveType, System.Action onComplete = null)
    {
        return UTween2.DoCamRect(camera, camera.rect, desRect, time, moveType, onComplete);
    }

    public static UTween2.UTween2Path DoCamRect(this Camera camera, Rect srcRect, Rect desRect, float time, UTween2.MoveType moveType, System.Action onComplete = null)
    {
        return UTween2.DoCamRect(camera, srcRect, desRect, time, moveType, onComplete);
    }

    /// <summary>
    /// Starts from camera.fieldOfView. For example, a 60-degree camera tweened to 40 forwards src
    /// 60 and dest 40.
    /// </summary>
    public static UTween2.UTween2Path DoCamFov(this Camera camera, float desFov, float time, UTween2.MoveType moveType, System.Action onComplete = null)
    {
        return UTween2.DoCamFov(camera, camera.fieldOfView, desFov, time, moveType, onComplete);
    }

    public static UTween2.UTween2Path DoCamFov(this Camera camera, float srcFov, float desFov, float time, UTween2.MoveType moveType, System.Action onComplete = null)
    {
        return UTween2.DoCamFov(camera, srcFov, desFov, time, moveType, onComplete);
    }

    /// <summary>
    /// Extends Transform rather than Camera and fetches the Camera with GetComponent, so trans must
    /// carry a Camera or reading orthographicSize throws. The current orthographic size becomes the
    /// start value.
    /// </summary>
    public static UTween2.UTween2Path DoCameraOrtho(this Transform trans, float desOrtho, float time, UTween2.MoveType moveType, System.Action onComplete)
    {
        return UTween2.DoCameraOrtho(trans, trans.GetComponent<Camera>().orthographicSize, desOrtho, time, moveType, onComplete);
    }

    /// <summary>
    /// Explicit start: no Camera lookup happens here, and only the Transform and the two sizes are
    /// forwarded.
    /// </summary>
    public static UTween2.UTween2Path DoCameraOrtho(this Transform trans, float srcOrtho, float desOrtho, float time, UTween2.MoveType moveType, System.Action onComplete)
    {
        return UTween2.DoCameraOrtho(trans, srcOrtho, desOrtho, time, moveType, onComplete);
    }
}
