/// <summary>
/// 时间单位
/// </summary>
public enum TimeType
{
    /// <summary>
    /// Seconds, minutes and hours.
    /// </summary>
    Sec, Minute, Hour
}
