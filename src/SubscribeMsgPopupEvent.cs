/*
 * Event payload that lists, per template, the outcome of a subscribe popup: which template it was,
 * whether the user accepted or rejected, and whether a user click or an API call raised the popup.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace net.syreRa.Clients.Wechat.Models;

public class SubscribeMsgPopupEvent : EventResult
{
    [JsonPropertyName("List")]
    public IEnumerable<EventData> List { get; set; } = null!;

    /// <summary>
    /// IsAccept compares exactly with "accept", so any other status, including a null default,
    /// reads as false.
    /// </summary>
    public struct EventData
    {
        /// <summary> 订阅回调的模板ID </summary>
        [JsonPropertyName("TemplateId")]
        public string TemplateId { get; set; }

        /// <summary> 用户最终选择订阅的结果，只有当 PopupScene=user_click ，即用户主动点击订阅消息按钮时候，用户最终的订阅结果，accept 代表订阅，reject代表拒绝订阅 </summary>
        [JsonPropertyName("SubscribeStatusString")]
        public string SubscribeStatusString { get; set; }

        /// <summary> 弹出动作类型，枚举，user_click 代表用户主动触发，主动弹窗，api 代表被动触发，受到频控限制 </summary>
        [JsonPropertyName("PopupScene")]
        public string PopupScene { get; set; }

        /// <summary> 结构化结果 </summary>
        public bool IsAccept => SubscribeStatusString == "accept";
    }
}
