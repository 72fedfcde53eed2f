using System;
using System.Linq;
using System.Text.Json.Serialization;


namespace net.syreRa.Clients.Wechat.Models
{
  /// <summary>
  /// 授权 AccessToken
  /// </summary>
  public class OAuth2AccessToken : OAuth2RefreshAccessToken
  {
    /// <summary>
    /// 用户是否为快照页模式虚拟账号，只有当用户是快照页模式虚拟账号时返回，值为1（仅授权公众号返回）
    /// </summary>
    [JsonPropertyName("is_snapshotuser")]
    public int IsSnapshotuser { get; set; }
    /// <summary>
    /// 只有在用户将公众号绑定到微信开放平台帐号后，才会出现该字段。（仅授权公众号返回）
    /// </summary>
    [JsonPropertyName("unionid")]
    public string? UnionId { get; set; }
  }
  /// <summary>
  /// OAuth 刷新token
  /// </summary>
  public class OAuth2RefreshAccessToken
  {
    /// <summary>
    /// 接口调用凭证
    /// </summary>
    [JsonPropertyName("access_token")]
    public required string AccessToken { get; set; }
    /// <summary>
    /// access_token接口调用凭证超时时间，单位（秒）
    /// </summary>
    [JsonPropertyName("expires_in")]
    public required int ExpiresIn { get; set; }
    /// <summary>
    /// 用户刷新 access_token
    /// </summary>
    [JsonPropertyName("refresh_token")]
    public required string RefreshToken { get; set; }
    /// <summary>
    /// 用户唯一标识，请注意，在未关注公众号时，用户访问公众号的网页，也会产生一个用户和公众号唯一的 OpenID
    /// </summary>
    [JsonPropertyName("openid")]
    public required string OpenId { get; set; }
    /// <summary>
    /// 用户授权的作用域，使用逗号（,）分隔 <see cref="ThirdPartyPlatformsClient.OAuth2Scope"/>
    /// </summary>
    /// <example>
    /// snsapi_userinfo
    /// snsapi_userinfo,snsapi_base,snsapi_login
    /// </example>
    [JsonPropertyName("scope")]
    public required string Scope { get; set; }
    /// <summary>
    /// 是否获取了用户信息
    /// </summary>
    public bool ScopeIsUserInfo() => Scope.Contains("snsapi_userinfo");
  }
}
