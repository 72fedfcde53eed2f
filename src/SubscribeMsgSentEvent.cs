using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace net.syreRa.Clients.Wechat.Models;

/// <summary>
/// 订阅消息发送结果事件
/// </summary>
public class SubscribeMsgSentEvent : EventResult
{
    /// <summary>
    /// 订阅消息发送结果列表
    /// </summary>
    [JsonPropertyName("List")]
    public IEnumerable<EventData> List { get; set; } = null!;

    /// <summary>
    /// ErrorCode is kept as a string, so success means comparing it with "0", not the number 0.
    /// Fields absent from the event stay null in this struct.
    /// </summary>
    public struct EventData
    {
        /// <summary> 订阅回调的模板ID </summary>
        [JsonPropertyName("TemplateId")]
        public string TemplateId { get; set; }
        /// <summary> 订阅消息发送任务ID </summary>
        [JsonPropertyName("MsgID")]
        public string MsgID { get; set; }
        /// <summary> 发送结果错误码，"0"为成功 </summary>
        [JsonPropertyName("ErrorCode")]
        public string ErrorCode { get; set; }
        /// <summary> 发送结果错误信息，success为成功 </summary>
        [JsonPropertyName("ErrorStatus")]
        public string ErrorStatus { get; set; }
    }
}
