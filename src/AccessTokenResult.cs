using System;
using System.Text.Json.Serialization;

namespace net.syreRa.Clients.Wechat.Models
{
  /// <summary>
  /// Access Token 异常
  /// </summary>
  /// <param name="appId"></param>
  public class AccessTokenException(string appId) : Exception("获取AccessToken失败（" + appId + "）")
  {
    /// <summary>
    /// appId
    /// </summary>
    public string AppId { get; } = appId;
  }
  /// <summary>
  /// access_token 的返回结果
  /// 
  /// https://developers.weixin.qq.com/miniprogram/dev/OpenApiDoc/mp-access-token/getAccessToken.html
  /// </summary>
  public class AccessTokenResult
  {
    /// <summary>
    /// 获取到的凭证
    /// </summary>
    [JsonPropertyName("access_token")]
    public string AccessToken { get; set; } = null!;
    /// <summary>
    /// 凭证有效时间，单位：秒
    /// </summary>
    [JsonPropertyName("expires_in")]
    public int ExpiresIn { get; set; }
    /// <summary>
    /// 过期的Unix时间戳
    /// </summary>
    public long ExpiresTime { get; set; }
  }
}
