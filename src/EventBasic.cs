using System;
using net.syreRa.Clients.Wechat.Helper;
using net.syreRa.Helper;
using System.Diagnostics.CodeAnalysis;
using System.Text.Json.Serialization;
using System.Xml.Serialization;


namespace net.syreRa.Clients.Wechat.Models
{

  /// <summary>
  /// 扩展平台授权推送的事件
  /// https://developers.weixin.qq.com/miniprogram/dev/framework/service-ability/message-push.html#%E4%BA%8B%E4%BB%B6%E6%8E%A8%E9%80%81
  /// </summary>
  [Serializable]
  [XmlType(AnonymousType = true)]
  [XmlRoot(Namespace = "", IsNullable = false)]
  public class EventBasic
  {
    /// <summary>
    /// 开放平台的 appid
    /// </summary>
    public required string AppId { get; set; }
    /// <summary>
    /// 推送时间戳
    /// </summary>
    public long CreateTime { get; set; }
    /// <summary>
    /// 消息类型
    /// </summary>
    [JsonConverter(typeof(JsonStringEnumConverter<InfoTypeEnum>))]
    public required InfoTypeEnum InfoType { get; set; }
    /// <summary>
    /// Each member maps to the same wire string through XmlEnum and JsonStringEnumMemberName. A
    /// member can be renamed in C# without changing parsing, but its attribute values must match
    /// the pushed InfoType text.
    /// </summary>
    public enum InfoTypeEnum
    {
      /// <summary>
      /// none is the zero value and has no wire name. An event that ends up as none falls into the
      /// default branch of both TryParse methods, which return false.
      /// </summary>
      none,
      /// <summary>
      /// 推送 component_verify_ticket 协议在第三方平台创建审核通过后，微信服务器会向其 “消息与事件接收URL” 每隔10分钟定时推送 component_verify_ticket
      /// </summary>
      [XmlEnum("component_verify_ticket")]
      [JsonStringEnumMemberName("component_verify_ticket")]
      ComponentVerifyTicket,
      /// <summary>
      /// 授权变更通知：取消授权
      /// </summary>
      [XmlEnum("unauthorized")]
      [JsonStringEnumMemberName("unauthorized")]
      Unauthorized,
      /// <summary>
      /// 授权变更通知：更新授权
      /// </summary>
      [XmlEnum("updateauthorized")]
      [JsonStringEnumMemberName("updateauthorized")]
      UpdateAuthorized,
      /// <summary>
      /// 授权变更通知：授权成功通知
      /// </summary>
      [XmlEnum("authorized")]
      [JsonStringEnumMemberName("authorized")]
      Authorized
    }
    /// <summary>
    /// 尝试把xml文本解析为 <see cref="InfoTypeEnum"/> 指定类型
    /// </summary>
    /// <param name="xml"></param>
    /// <param name="data"></param>
    /// <returns></returns>
    public static bool TryParseFromXml(string xml, [NotNullWhen(true)] out EventBasic? data)
    {
      // This is a two-pass parse. The first pass reads the text as the base type only to learn
      // InfoType, and the second reads the same text again as the concrete subclass. Because data
      // is reassigned, a false return can leave it null or still holding the base object.
      data = XmlHelper.DeserializeXml<EventBasic>(xml);
      if (data == null) return false;
      switch (data.InfoType)
      {
        // Only these four InfoType values get a concrete type. A new enum member needs a case here
        // and in TryParseFromJson, or parsing returns false.
        case InfoTypeEnum.ComponentVerifyTicket:
          data = XmlHelper.DeserializeXml<ComponentVerifyTicketEvent>(xml);
          return data != null;
        case InfoTypeEnum.Unauthorized:
        case InfoTypeEnum.UpdateAuthorized:
        case InfoTypeEnum.Authorized:
          data = XmlHelper.DeserializeXml<AuthorizeEvent>(xml);
          return data != null;
        default:
          return false;
      }
    }
    /// <summary>
    /// 尝试把Json文本解析为 <see cref="InfoTypeEnum"/> 指定类型
    /// </summary>
    /// <param name="json"></param>
    /// <param name="data"></param>
    /// <returns></returns>
    public static bool TryParseFromJson(string json, [NotNullWhen(true)] out EventBasic? data)
    {
      // This is the JSON twin of TryParseFromXml. The two switches must stay in step.
      data = JsonHelper.TryDeserialize<EventBasic>(json);
      if (data == null) return false;
      switch (data.InfoType)
      {
        case InfoTypeEnum.ComponentVerifyTicket:
          data = JsonHelper.TryDeserialize<ComponentVerifyTicketEvent>(json);
          return data != null;
        case InfoTypeEnum.Unauthorized:
        case InfoTypeEnum.UpdateAuthorized:
        case InfoTypeEnum.Authorized:
          data = JsonHelper.TryDeserialize<AuthorizeEvent>(json);
          return data != null;
        default:
          return false;
      }
    }
  }
  /// <summary>
  /// 第三方平台定时推送 ticket
  /// </summary>
  [Serializable]
  [XmlRoot(Namespace = "", IsNullable = false)]
  public class ComponentVerifyTicketEvent : EventBasic
  {
    /// <summary>
    /// Ticket 内容
    /// </summary>
    public required string ComponentVerifyTicket { get; set; }
  }
  /// <summary>
  /// 授权发生变更通知
  /// </summary>
  [Serializable]
  [XmlRoot(Namespace = "", IsNullable = false)]
  public class AuthorizeEvent : EventBasic
  {
    /// <summary>
    /// 授权方 appid
    /// <para>
    /// 注：在此通知中可以通过 AuthorizerAppid 来判断公众号是否取消授权，仅授权才能通过 api 获取授权方 appid
    /// </para>
    /// </summary>
    public required string AuthorizerAppid { get; set; }
    /// <summary>
    /// 授权码（可用于获取授权信息）
    /// </summary>
    public string? AuthorizationCode { get; set; }
    /// <summary>
    /// 授权码过期时间
    /// </summary>
    public int AuthorizationCodeExpiredTime { get; set; }
    /// <summary>
    /// 授权码预授权码
    /// </summary>
    public string? PreAuthCode { get; set; }
  }
}
