using System.Text.Json.Serialization;


namespace net.syreRa.Clients.Wechat.Models
{
  /// <summary>
  /// 使用授权码换取公众号的接口调用凭据和授权信息
  /// 
  /// https://developers.weixin.qq.com/doc/oplatform/Third-party_Platforms/2.0/api/Before_Develop/Authorized_Interface_Calling_UnionId.html
  /// </summary>
  public class AuthorizationInfo
  {
    /// <summary>
    /// 授权信息
    /// </summary>
    public required Authorization_Info authorization_info { get; set; }
    /// <summary>
    /// 授权基础信息
    /// </summary>
    public class Authorization_Info
    {
      /// <summary>
      /// 授权方 appid
      /// </summary>
      public required string authorizer_appid { get; set; }
      /// <summary>
      /// 授权方接口调用凭据（在授权的公众号具备API权限时，才有此返回值），也简称为令牌
      /// </summary>
      public required string authorizer_access_token { get; set; }
      /// <summary>
      /// 出access_token的有效期（在授权的公众号具备API权限时，才有此返回值），单位：秒
      /// </summary>
      public int expires_in { get; set; }
      /// <summary>
      /// 接口调用凭据刷新令牌（在授权的公众号具备API权限时，才有此返回值），刷新令牌主要用于第三方平台获取和刷新已授权用户的 authorizer_access_token。一旦丢失，只能让用户重新授权，才能再次拿到新的刷新令牌。用户重新授权后，将得到新的刷新令牌
      /// </summary>
      public required string authorizer_refresh_token { get; set; }
      /// <summary>
      /// 授权给开发者的权限集列表（在授权的公众号具备API权限时，才有此返回值），ID为1到15时分别代表
      /// </summary>
      public required Func_Info[] func_info { get; set; }
    }
    /// <summary>
    /// 权限集
    /// </summary>
    public class Func_Info
    {
      /// <summary>
      /// 权限id
      /// </summary>
      public required Funcscope_Category funcscope_category { get; set; }
    }
    /// <summary>
    /// 权限集 ID
    /// </summary>
    public class Funcscope_Category
    {
      /// <summary>
      /// 权限集 ID
      /// </summary>
      public int id { get; set; }
    }
  }
}
