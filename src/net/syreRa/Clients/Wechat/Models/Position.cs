using System.Text.Json.Serialization;

namespace net.syreRa.Clients.Wechat.Models;

/// <summary>
/// 坐标
/// </summary>
public class Position
{
    /// <summary>
    /// 横坐标
    /// </summary>
    [JsonPropertyName("x")]
    public int X { get; set; }
    /// <summary>
    /// 纵坐标
    /// </summary>
    [JsonPropertyName("y")]
    public int Y { get; set; }
}
