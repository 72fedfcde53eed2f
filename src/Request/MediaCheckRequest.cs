using System.Text.Json.Serialization;

namespace net.syreRa.Clients.Wechat.Models.Request;

/// <summary>
/// 媒体检查
/// </summary>
public class MediaCheckRequest
{

    /// <summary>
    /// openid
    /// </summary>
    [JsonPropertyName("openid")]
    public string OpenId { get; set; } = null!;

    /// <summary>
    /// 要检测的图片或音频的url，支持图片格式包括jpg, jepg, png, bmp, gif（取首帧），支持的音频格式包括mp3, aac, ac3, wma, flac, vorbis, opus, wav
    /// </summary>
    [JsonPropertyName("media_url")]
    public string MediaUrl { get; set; }

    /// <summary>
    /// media_type 媒体类型，1:音频;2:图片
    /// </summary>
    [JsonPropertyName("media_type")]
    public MediaType MediaType { get; set; }

    /// <summary>
    /// 场景枚举值，1 资料，2 评论，3 社交日志
    /// </summary>
    [JsonPropertyName("scene")]
    public SceneType Scene { get; set; }

    /// <summary>
    /// 接口版本号，2.0版本为固定值2
    /// </summary>
    [JsonPropertyName("version")]
    public int Version { get; } = 2;

    /// <summary>
    /// Defaults to an image check in the Data scene. Version has no setter, so every request
    /// serializes it as 2. Arguments are stored as given, with no null or URL checks.
    /// </summary>
    public MediaCheckRequest(string openId, string mediaUrl, MediaType mediaType = MediaType.Image, SceneType scene = SceneType.Data)
    {
        OpenId = openId;
        MediaUrl = mediaUrl;
        MediaType = mediaType;
        Scene = scene;
    }
}
