using System.Net.NetworkInformation;

/// <summary>
/// 网络检测
/// </summary>
public static class PingTool
{
    /// <summary>
    /// Whether the host answers an ICMP echo within the timeout; false when it cannot be reached or pinged.
    /// </summary>
    public static bool Ping(string host, int timeout = 1000)
    {
        try
        {
            using (var ping = new Ping())
                return ping.Send(host, timeout).Status == IPStatus.Success;
        }
        catch (PingException)
        {
            return false;
        }
    }
}
