using net.syreRa.WebApi.Repository;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace net.syreRa.Clients.Wechat.Models;

/// <summary>
/// 微信小程序模板消息
/// </summary>
public class TemplateMessage : IEventData
{
    /// <summary> 【消息】点击后跳转的小程序页面 </summary>
    [JsonPropertyName("page")]
    public string? Page { get; set; }
    /// <summary> 【消息】用户的 openid </summary>
    [JsonPropertyName("touser")]
    public string Touser { get; set; } = null!;
    /// <summary> 【消息】所需下发的模板消息的 id </summary>
    [JsonPropertyName("template_id")]
    public string TemplateId { get; set; } = null!;
    /// <summary> 【消息】模板内容，格式形如 { "key1": { "value": "any key" }, "key2": { "value": "any value"} } </summary>
    [JsonPropertyName("data")]
    public IDictionary<string, TemplateField> Data { get; set; } = null!;
    /// <summary> 【消息】跳转小程序类型: formal 正式版; trial 体验版; developer 开发版，默认为正式版 </summary>
    [JsonPropertyName("miniprogram_state")]
    public string? MiniprogramState { get; set; } = "formal";
    /// <summary> 【消息】进入小程序查看”的语言类型，支持中文，zh_CN; 英文，en_US; 繁体关系，zh_HK; 程体关系，zh_TW。 </summary>
    [JsonPropertyName("lang")]
    public string? Lang { get; set; } = "zh_CN";
    /// <summary>
    /// 消息字段
    /// </summary>
    public struct TemplateField
    {
        /// <summary>
        /// 变量内容
        /// </summary>
        [JsonPropertyName("value")]
        public string Value { get; set; }
    }
}
