/*
 * Holds one fixed set of string constants that belong together (token, key, app id, timestamp,
 * nonce, signature, an XML body with an Encrypt element, and a plain XML message), so tests can
 * share the same values.
 */
namespace net.syreRa.Clients.Wechat.Tests;

/// <summary>
/// ../shared/wechat-crypt-vector.md 的已知推送消息
/// </summary>
internal static class WechatVector
{
  public const string Token = "QDG6eK";
  public const string EncodingAESKey = "jWaGi1cf9iCvKQrPAlJpGcgo8JC8bnEo3jzmA2v6E8H";
  public const string AppId = "wx5823bf96d3bd56c7";
  /// <summary>
  /// Kept as a string. The same digits appear as CreateTime in Plain.
  /// </summary>
  public const string Timestamp = "1409659813";
  public const string Nonce = "1372623149";
  public const string MsgSignature = "477715d11cdb4164915debcba66cb864d751f3e6";
  /// <summary>
  /// The ToUserName element carries the same text as AppId.
  /// </summary>
  public const string Body = "<xml><ToUserName><![CDATA[wx5823bf96d3bd56c7]]></ToUserName><Encrypt><![CDATA[RypEvHKD8QQKFhvQ6QleEB4J58tiPdvo+rtK1I9qca6aM/wvqnLSV5zEPeusUiX5L5X/0lWfrf0QADHHhGd3QczcdCUpj911L3vg3W/sYYvuJTs3TUUkSUXxaccAS0qhxchrRYt66wiSpGLYL42aM6A8dTT+6k4aSknmPj48kzJs8qLjvd4Xgpue06DOdnLxAUHzM6+kDZ+HMZfJYuR+LtwGc2hgf5gsijff0ekUNXZiqATP7PF5mZxZ3Izoun1s4zG4LUMnvw2r+KqCKIw+3IQH03v+BCA9nMELNqbSf6tiWSrXJB3LAVGUcallcrw8V2t9EL4EhzJWrQUax5wLVMNS0+rUPA3k22Ncx4XXZS9o0MBH27Bo6BpNelZpS+/uh9KsNlY6bHCmJU9p8g7m3fVKn28H3KDYA5Pl/T8Z1ptDAVe0lXdQ2YoyyH2uyPIGHBZZIs2pDBS8R07+qN+E7Q==]]></Encrypt></xml>";
  /// <summary>
  /// The \n breaks between elements are part of the value, so any exact comparison with this text
  /// must keep them.
  /// </summary>
  public const string Plain = "<xml><ToUserName><![CDATA[wx5823bf96d3bd56c7]]></ToUserName>\n<FromUserName><![CDATA[mycreate]]></FromUserName>\n<CreateTime>1409659813</CreateTime>\n<MsgType><![CDATA[text]]></MsgType>\n<Content><![CDATA[hello]]></Content>\n<MsgId>4561255354251345929</MsgId>\n<AgentID>218</AgentID>\n</xml>";
}
