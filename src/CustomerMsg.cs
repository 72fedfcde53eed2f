using System;
using net.syreRa.Clients.Wechat.Helper;
using net.syreRa.Helper;
using System.Text.Json.Serialization;


namespace net.syreRa.Clients.Wechat.Models;

/// <summary>
/// 进入客服会话
/// 
/// https://developers.weixin.qq.com/miniprogram/dev/framework/server-ability/message-push.html#%E8%BF%9B%E5%85%A5%E5%AE%A2%E6%9C%8D%E4%BC%9A%E8%AF%9D%E4%BA%8B%E4%BB%B6
/// </summary>
public class UserEnterTempsessionEvent : EventResult
{
  /// <summary>
  /// 会话来源
  /// </summary>
  [JsonPropertyName("SessionFrom")]
  public string? SessionFrom { get; set; }
}
/// <summary>
/// 客服文本消息
/// https://developers.weixin.qq.com/miniprogram/dev/framework/server-ability/message-push.html#%E6%8E%A5%E6%94%B6%E6%B6%88%E6%81%AF
/// </summary>
public class CustomerTextMessage : EventResult
{
  /// <summary>
  /// 消息id，64位整型
  /// </summary>
  [JsonPropertyName("MsgId")]
  public long MsgId { get; set; }
  /// <summary>
  /// 文本消息内容
  /// </summary>
  [JsonPropertyName("Content")]
  public string? Content { get; set; }
}
/// <summary>
/// 客服图片消息
/// </summary>
public class CustomerImageMessage : EventResult
{
  /// <summary>
  /// 消息id，64位整型
  /// </summary>
  [JsonPropertyName("MsgId")]
  public long MsgId { get; set; }
  /// <summary>
  /// 图片链接（由系统生成）
  /// </summary>
  [JsonPropertyName("PicUrl")]
  public string PicUrl { get; set; } = null!;
  /// <summary>
  /// 图片消息媒体id，可以调用获取临时素材接口拉取数据。
  /// </summary>
  [JsonPropertyName("MediaId")]
  public string MediaId { get; set; } = null!;
}

/// <summary>
/// 消息转发到客服 https://developers.weixin.qq.com/miniprogram/dev/framework/service-ability/message-push.html#%E6%B6%88%E6%81%AF%E8%BD%AC%E5%8F%91%E5%88%B0%E5%AE%A2%E6%9C%8D
/// </summary>
public class TransferCustomerServiceMsg
{
  /// <summary>
  /// 开发者微信号
  /// </summary>
  [JsonPropertyName("ToUserName")]
  public string? ToUserName { get; set; }
  /// <summary>
  /// 粉丝的 openid
  /// </summary>
  [JsonPropertyName("FromUserName")]
  public string? FromUserName { get; set; }
  /// <summary>
  /// 消息创建时间（整型）
  /// </summary>
  [JsonPropertyName("CreateTime")]
  public int CreateTime { get; set; } = (int)DatetimeHelper.ToUnixStampDateTime(DateTime.UtcNow);
  /// <summary>
  /// 消息类型，转发客服消息时， 此参数值为 transfer_customer_service
  /// </summary>
  [JsonPropertyName("MsgType")]
  public string MsgType { get; set; } = "transfer_customer_service";
  /// <summary>
  /// 创建转发信息
  /// </summary>
  /// <param name="msg"></param>
  /// <returns></returns>
  public static TransferCustomerServiceMsg Create(EventResult msg)
  {
    // The reply swaps the two parties: the incoming message's ToUserName becomes the sender and
    // its FromUserName the recipient. CreateTime is copied from the incoming message, replacing
    // the default of the current UTC Unix time, while MsgType keeps its fixed
    // transfer_customer_service value.
    return new TransferCustomerServiceMsg
    {
      FromUserName = msg.ToUserName,
      ToUserName = msg.FromUserName,
      CreateTime = msg.CreateTime,
    };
  }
  /// <summary>
  /// 加密转发信息
  /// </summary>
  /// <param name="mpClient"></param>
  /// <returns></returns>
  public EncryptData Encrypt(MiniProgramClient mpClient)
  {
    // The whole object, fixed MsgType included, is serialized to JSON and then encrypted by the
    // given MiniProgramClient. So the result is only valid for the mini program whose client is
    // passed in.
    return mpClient.Encrypt(JsonHelper.ToJson(this, false));
  }
}

/// <summary>
/// This holds only the Encrypt field. With no JsonPropertyName on it, the JSON name stays "Encrypt"
/// as declared.
/// </summary>
internal class EncryptBody
{
  public string? Encrypt { get; set; }
}
/// <summary>
/// 消息加密推送后的数据结构
/// </summary>
public class EncryptData
{
  /// <summary>
  /// 密文，对原始的明文通过 AES 加密算法进行加密得到
  /// </summary>
  [JsonPropertyName("Encrypt")]
  public string Encrypt { get; set; } = null!;
  /// <summary>
  /// 签名，用于验证的签名，签名生成算法，将 token、timestamp、nonce 三个参数进行字典序排序，再拼接字符串后通过哈希算法得到
  /// </summary>
  [JsonPropertyName("MsgSignature")]
  public string MsgSignature { get; set; } = null!;
  /// <summary>
  /// 时间戳
  /// </summary>
  [JsonPropertyName("TimeStamp")]
  public string TimeStamp { get; set; } = null!;
  /// <summary>
  /// 随机串，第三方平台校验签名时需要的参数
  /// </summary>
  [JsonPropertyName("Nonce")]
  public string Nonce { get; set; } = null!;
}
