/// <summary>
/// 方向（轴的组合）
/// </summary>
public enum Direction
{
    /// <summary>
    /// No axis, one axis, or the axes named together.
    /// </summary>
    NONE, X, Y, Z, XY, XZ, YZ, XYZ
}
