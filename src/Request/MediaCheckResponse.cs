using System.Text.Json.Serialization;

namespace net.syreRa.Clients.Wechat.Models.Request;

/// <summary> 媒体检测返回信息 </summary>
public class MediaCheckResponse : MpResult
{
    /// <summary> 唯一请求标识，标记单次请求，用于匹配异步推送结果，32位唯一id。 </summary>
    [JsonPropertyName("trace_id")]
    public string TraceId { get; set; } = null!;

}
