using System.Text.Json.Serialization;

namespace net.syreRa.Clients.Wechat.Models;

/// <summary>
/// 用户信息
/// </summary>
public class SnsapiUserinfo
{
    /// <summary>
    /// 用户的唯一标识
    /// </summary>
    [JsonPropertyName("openid")]
    public required string OpenId { get; set; }

    /// <summary>
    /// 用户昵称
    /// </summary>
    [JsonPropertyName("nickname")]
    public required string Nickname { get; set; }

    /// <summary>
    /// 用户的性别，值为1时是男性，值为2时是女性，值为0时是未知
    /// </summary>
    [JsonPropertyName("sex")]
    public int Sex { get; set; }
    /// <summary>
    /// 省份
    /// </summary>
    [JsonPropertyName("province")]
    public required string Province { get; set; }
    /// <summary>
    /// 城市
    /// </summary>
    [JsonPropertyName("city")]
    public required string City { get; set; }

    /// <summary>
    /// 国家
    /// </summary>
    [JsonPropertyName("country")]
    public required string Country { get; set; }

    /// <summary>
    /// 用户头像，最后一个数值代表正方形头像大小（有0、46、64、96、132数值可选，0代表640*640正方形头像），用户没有头像时该项为空。若用户更换头像，原有头像URL将失效。
    /// </summary>
    [JsonPropertyName("headimgurl")]
    public string HeadImgUrl { get; set; } = null!;

    /// <summary>
    /// 用户特权信息，json 数组，如微信沃卡用户为（chinaunicom）
    /// </summary>
    [JsonPropertyName("privilege")]
    public required string[] Privilege { get; set; }

    /// <summary>
    /// 只有在用户将公众号绑定到微信开放平台账号后，才会出现该字段。
    /// </summary>
    [JsonPropertyName("unionid")]
    public string? Unionid { get; set; }
}
