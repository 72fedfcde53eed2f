using System.Text.Json.Serialization;

namespace net.syreRa.Clients.Wechat.Models;

/// <summary>
/// 朋友圈位置 
/// </summary>
public class Pos
{
    /// <summary>
    /// 左上角数据
    /// </summary>
    [JsonPropertyName("left_top")]
    public Position LeftTop { get; set; } = null!;

    /// <summary>
    /// 右上角数据
    /// </summary>
    [JsonPropertyName("right_top")]
    public Position RightTop { get; set; } = null!;
    /// <summary>
    /// 右下角数据
    /// </summary>
    [JsonPropertyName("right_bottom")]
    public Position RightBottom { get; set; } = null!;
    /// <summary>
    /// 左下角数据
    /// </summary>
    [JsonPropertyName("left_bottom")]
    public Position LeftBottom { get; set; } = null!;
}
