using net.syreRa.Helper;
using net.syreRa.WebApi.Repository;
using System.Diagnostics.CodeAnalysis;
using System.Text.Json.Serialization;


namespace net.syreRa.Clients.Wechat.Models;

/// <summary>
/// 小程序事件结果
/// https://developers.weixin.qq.com/miniprogram/dev/framework/server-ability/message-push.html#返回码说明
/// </summary>
public class EventResult : IEventData
{
  /// <summary>
  /// 用户的 openid
  /// </summary>
  [JsonPropertyName("ToUserName")]
  public string? ToUserName { get; set; }
  /// <summary>
  /// 小程序的原始 ID
  /// </summary>
  [JsonPropertyName("FromUserName")]
  public string? FromUserName { get; set; }
  /// <summary>
  /// 事件的时间戳
  /// </summary>
  [JsonPropertyName("CreateTime")]
  public int CreateTime { get; set; }
  /// <summary>
  /// 消息类型
  /// </summary>
  [JsonPropertyName("MsgType")]
  public string? MsgType { get; set; }
  /// <summary>
  /// 类型，值为 event
  /// </summary>
  [JsonPropertyName("Event")]
  public string? Event { get; set; }
  /// <summary>
  /// 原始 Json 文本
  /// </summary>
  [JsonIgnore]
  public string Json { get; set; } = null!;
  /// <summary>
  /// 把原始 Json 解析为指定类型
  /// </summary>
  /// <typeparam name="TData"></typeparam>
  /// <returns></returns>
  public TData? Get<TData>() where TData : EventResult => JsonHelper.TryDeserialize<TData>(Json);
  /// <summary>
  /// 尝试把原始 Json 解析为指定类型
  /// </summary>
  /// <typeparam name="TData"></typeparam>
  /// <param name="result"></param>
  /// <returns></returns>
  public bool TryGet<TData>([NotNullWhen(true)] out TData? result) => JsonHelper.TryDeserialize<TData>(Json, out result);
  /// <summary>
  /// 是否为事件
  /// </summary>
  [JsonIgnore]
  public bool IsEvent => MsgType == "event" && !string.IsNullOrWhiteSpace(Event);
  /// <summary>
  /// 是否为用户消息
  /// </summary>
  [JsonIgnore]
  public bool IsCustomerMsg => MsgType == "text" || MsgType == "image";
  /// <summary>
  /// 创建转发到客服的信息
  /// </summary>
  /// <returns></returns>
  public TransferCustomerServiceMsg CreateTransferCustomerServiceMsg() => TransferCustomerServiceMsg.Create(this);
}
/// <summary>
/// 内容安全回调结果
/// https://developers.weixin.qq.com/miniprogram/dev/framework/server-ability/message-push.html#内容安全检测结果异步推送
/// </summary>
public class MediaCheckCallBackResult : EventResult
{
  /// <summary>
  /// 版本
  /// </summary>
  [JsonPropertyName("version")]
  public int Version { get; set; }
  /// <summary>
  /// 调用mediaCheckAsync接口小程序传入的appid标识，当审核结果为"risky"（存在风险）时，小程序需判断该字段是否为自身，以防泄露。
  /// </summary>
  [JsonPropertyName("appid")]
  public string? Appid { get; set; }
  /// <summary>
  /// mediaCheckAsync接口返回的唯一trace_id，追查问题时需要提交该ID。
  /// </summary>
  [JsonPropertyName("trace_id")]
  public string? TraceId { get; set; }
  /// <summary>
  /// 检测结果详情
  /// </summary>
  [JsonPropertyName("result")]
  public CheckResult? Result { get; set; }
  /// <summary>
  /// 是否通过审核
  /// </summary>
  public bool IsPass => Result?.IsPass ?? false;
  /// <summary>
  /// 命中的审核策略详细信息。目前是存在反外链检查的，该数组是在视频异步检查审核中会返回如下：如果不存在反外链检查，返回为空。
  /// </summary>
  [JsonPropertyName("detail")]
  public CheckResultDetail[]? Detail { get; set; }
}
