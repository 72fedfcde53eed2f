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
    public Potion LeftTop { get; set; } = null!;

    /// <summary>
    /// 右上角数据
    /// </summary>
    [JsonPropertyName("right_top")]
    public Potion RightTop { get; set; } = null!;
    /// <summary>
    /// 右下角数据
    /// </summary>
    [JsonPropertyName("right_bottom")]
    public Potion RightBottom { get; set; } = null!;
    /// <summary>
    /// 左下角数据
    /// </summary>
    [JsonPropertyName("left_bottom")]
    public Potion LeftBottom { get; set; } = null!;
}
