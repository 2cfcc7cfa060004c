using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 坐标轴
/// </summary>
public enum Axis
{
    /// <summary>
    /// Three axes, in the order X, Y, Z.
    /// </summary>
    X, Y, Z
}
