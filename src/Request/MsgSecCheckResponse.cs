using System.Text.Json.Serialization;

namespace net.syreRa.Clients.Wechat.Models.Request;

/// <summary>
/// 消息内容检查返回结果
/// </summary>
public class MsgSecCheckResponse : MpResult
{
    /// <summary>
    /// 消息检查是否通过。
    /// </summary>
    public bool IsPass => Errcode == 0 && Result?.IsPass == true;

    /// <summary>
    /// 唯一请求标识，标记单次请求，用于匹配异步推送结果，32位唯一id。
    /// </summary>
    [JsonPropertyName("trace_id")]
    public string? TraceId { get; set; }

    /// <summary>
    /// 综合结果。
    /// </summary>
    [JsonPropertyName("result")]
    public CheckResult? Result { get; set; }

    /// <summary>
    /// 命中标签详情列表。
    /// </summary>
    [JsonPropertyName("detail")]
    public CheckResultDetail[]? Detail { get; set; }
}
