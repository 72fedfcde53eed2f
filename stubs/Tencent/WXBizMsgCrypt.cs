// 替代实现（stand-in）：腾讯官方的消息加解密类 Tencent.WXBizMsgCrypt 不在任何包源上，
// 这里只按本项目的调用方写出其用到的成员，算法依照微信的消息加解密说明：
// SHA-1 签名，AES-256-CBC（IV 为密钥前 16 字节），32 字节块的 PKCS#7 补位。
using System;
using System.Buffers.Binary;
using System.Security.Cryptography;
using System.Text;
using System.Xml;

namespace Tencent;

/// <summary>
/// 微信消息加解密（替代实现）
/// </summary>
public class WXBizMsgCrypt
{
  private readonly byte[] key;
  private readonly string appId;
  /// <summary>
  /// 消息校验 Token
  /// </summary>
  public string Token { get; }
  /// <summary>
  /// 消息加解密
  /// </summary>
  /// <param name="token">消息校验 Token</param>
  /// <param name="encodingAESKey">消息加解密 Key（43 位）</param>
  /// <param name="appId">AppId</param>
  public WXBizMsgCrypt(string token, string encodingAESKey, string appId)
  {
    Token = token;
    // This stub decodes the key at construction, so a key that is not valid Base64 throws here.
    // The Tencent class only stores the key and checks it inside DecryptMsg, returning -40004 when
    // it is not 43 characters long.
    key = Convert.FromBase64String(encodingAESKey + "=");
    this.appId = appId;
  }
  /// <summary>
  /// 读取推送 xml 中的 Encrypt 密文
  /// </summary>
  /// <returns>0 与密文；-40002 xml 无法解析</returns>
  public (int code, string encrypt) GetEncryptFromXmlBody(string xml)
  {
    try
    {
      var doc = new XmlDocument();
      doc.LoadXml(xml);
      var node = doc.DocumentElement?.SelectSingleNode("Encrypt");
      return node == null ? (-40002, string.Empty) : (0, node.InnerText);
    }
    catch (XmlException)
    {
      return (-40002, string.Empty);
    }
  }
  /// <summary>
  /// 校验签名并解密推送的消息
  /// </summary>
  /// <returns>0 成功；-40001 签名错误；-40002 xml 无法解析；-40005 AppId 不符；-40007 解密失败</returns>
  public int DecryptMsg(string msgSignature, string timestamp, string nonce, string postData, ref string msg)
  {
    var (code, encrypt) = GetEncryptFromXmlBody(postData);
    if (code != 0)
    {
      return code;
    }
    var signature = string.Empty;
    GenerateSignature(Token, timestamp, nonce, encrypt, ref signature);
    if (signature != msgSignature)
    {
      return -40001;
    }
    byte[] plain;
    try
    {
      using var aes = Aes.Create();
      aes.Key = key;
      plain = aes.DecryptCbc(Convert.FromBase64String(encrypt), key[..16], PaddingMode.None);
    }
    catch (Exception e) when (e is FormatException or CryptographicException)
    {
      return -40007;
    }
    // 16 字节随机串 + 4 字节网络序长度 + 消息 + AppId + 补位
    var pad = plain.Length < 20 ? 0 : plain[^1];
    var length = pad == 0 ? -1 : BinaryPrimitives.ReadInt32BigEndian(plain.AsSpan(16));
    if (pad > 32 || length < 0 || length > plain.Length - pad - 20)
    {
      return -40007;
    }
    if (Encoding.UTF8.GetString(plain, 20 + length, plain.Length - pad - 20 - length) != appId)
    {
      return -40005;
    }
    msg = Encoding.UTF8.GetString(plain, 20, length);
    return 0;
  }
  /// <summary>
  /// 加密消息，返回 Base64 密文
  /// </summary>
  public string Encrypt(string msg)
  {
    var body = Encoding.UTF8.GetBytes(msg);
    var id = Encoding.UTF8.GetBytes(appId);
    var length = 20 + body.Length + id.Length;
    var plain = new byte[length + 32 - length % 32];
    RandomNumberGenerator.Fill(plain.AsSpan(0, 16));
    BinaryPrimitives.WriteInt32BigEndian(plain.AsSpan(16), body.Length);
    body.CopyTo(plain, 20);
    id.CopyTo(plain, 20 + body.Length);
    plain.AsSpan(length).Fill((byte)(plain.Length - length));
    using var aes = Aes.Create();
    aes.Key = key;
    return Convert.ToBase64String(aes.EncryptCbc(plain, key[..16], PaddingMode.None));
  }
  /// <summary>
  /// 生成签名：token、timestamp、nonce、密文按字典序排序后拼接，取 SHA-1 小写十六进制
  /// </summary>
  public static int GenerateSignature(string token, string timestamp, string nonce, string encrypt, ref string signature)
  {
    var parts = new[] { token, timestamp, nonce, encrypt };
    Array.Sort(parts, StringComparer.Ordinal);
    signature = Convert.ToHexStringLower(SHA1.HashData(Encoding.UTF8.GetBytes(string.Concat(parts))));
    return 0;
  }
}
