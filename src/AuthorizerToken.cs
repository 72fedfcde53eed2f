using System.Text.Json.Serialization;


namespace net.syreRa.Clients.Wechat.Models
{
  /// <summary>
  /// 授权的 Token
  /// </summary>
  public class AuthorizerToken
  {
    /// <summary>
    /// 授权方令牌（在授权的公众号具备API权限时，才有此返回值），也简称为令牌
    /// </summary>
    public required string authorizer_access_token { get; set; }
    /// <summary>
    /// 出access_token的有效期（在授权的公众号具备API权限时，才有此返回值），单位：
    /// </summary>
    public int expires_in { get; set; }
    /// <summary>
    /// 授权方的刷新令牌，刷新令牌主要用于公众号第三方平台获取和刷新已授权用户的 access_token，只会在授权时刻提供，请妥善保存。 一旦丢失，只能让用户重新授权，才能再次拿到新的刷新令牌
    /// </summary>
    public required string authorizer_refresh_token { get; set; }
  }
}
