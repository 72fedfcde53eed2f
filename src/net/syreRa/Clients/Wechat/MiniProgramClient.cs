/*
 * Encrypts a reply under the mini program's Token, EncodingAESKey and AppId, which the constructor
 * loads once into one crypt object reused by every call. It returns the ciphertext together with
 * the timestamp, nonce and signature that go with it.
 */
using System;
using Tencent;
using net.syreRa.Clients.Wechat.Configurations;
using net.syreRa.Clients.Wechat.Models;
using net.syreRa.Helper;
using Microsoft.Extensions.Options;

namespace net.syreRa.Clients.Wechat;

/// <summary>
/// 小程序
/// </summary>
public class MiniProgramClient
{
  private readonly WXBizMsgCrypt WXBizMsgCrypt;
  public MiniProgramClient(IOptions<WechatSettings> options)
  {
    var settings = options.Value.MiniProgram;
    WXBizMsgCrypt = new WXBizMsgCrypt(settings.Token, settings.EncodingAESKey, settings.AppId);
  }
  /// <summary>
  /// 按小程序的消息推送配置加密消息并签名
  /// </summary>
  /// <param name="msg">明文</param>
  /// <returns></returns>
  public EncryptData Encrypt(string msg)
  {
    var data = new EncryptData
    {
      Encrypt = WXBizMsgCrypt.Encrypt(msg),
      TimeStamp = DatetimeHelper.ToUnixStampDateTime(DateTime.UtcNow).ToString(),
      Nonce = Guid.NewGuid().ToString("N"),
    };
    var signature = string.Empty;
    // Signs the Base64 ciphertext with the same TimeStamp and Nonce stored in the result.
    WXBizMsgCrypt.GenerateSignature(WXBizMsgCrypt.Token, data.TimeStamp, data.Nonce, data.Encrypt, ref signature);
    data.MsgSignature = signature;
    return data;
  }
}
