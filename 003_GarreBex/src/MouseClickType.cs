/// <summary>
/// 鼠标按键
/// </summary>
public enum MouseClickType
{
    /// <summary>
    /// Mouse buttons 0, 1 and 2; each has a short name as well.
    /// </summary>
    LeftClick = 0, RightClick = 1, MiddlerClick = 2,
    Left = LeftClick, Right = RightClick, Middle = MiddlerClick
}
