namespace net.syreRa.Clients.Wechat.Configurations;

/// <summary>
/// 微信配置
/// </summary>
public class WechatSettings
{
  /// <summary>
  /// 第三方平台配置
  /// </summary>
  public ThirdPartyPlatformsSettings ThirdPartyPlatforms { get; set; } = new();
  /// <summary>
  /// 小程序配置
  /// </summary>
  public MiniProgramSettings MiniProgram { get; set; } = new();
}
/// <summary>
/// 第三方平台配置
/// </summary>
public class ThirdPartyPlatformsSettings
{
  /// <summary>
  /// 第三方平台 appid
  /// </summary>
  public string AppId { get; set; } = null!;
  /// <summary>
  /// 第三方平台 appsecret
  /// </summary>
  public string AppSecret { get; set; } = null!;
  /// <summary>
  /// 消息校验 Token
  /// </summary>
  public string Token { get; set; } = null!;
  /// <summary>
  /// 消息加解密 Key
  /// </summary>
  public string EncodingAESKey { get; set; } = null!;
}
/// <summary>
/// 小程序配置
/// </summary>
public class MiniProgramSettings
{
  /// <summary>
  /// 小程序 appid
  /// </summary>
  public string AppId { get; set; } = null!;
  /// <summary>
  /// 消息推送 Token
  /// </summary>
  public string Token { get; set; } = null!;
  /// <summary>
  /// 消息加解密 Key
  /// </summary>
  public string EncodingAESKey { get; set; } = null!;
}
