/// <summary>
/// 事件触发次数
/// </summary>
public enum EventTriggerFrequency
{
    /// <summary>
    /// Once: the listener is removed after its first trigger; OnePoint: it stays and triggers on every click.
    /// </summary>
    Once, OnePoint
}
