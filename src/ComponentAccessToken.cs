using System.Text.Json.Serialization;

namespace net.syreRa.Clients.Wechat.Models
{
  /// <summary>
  /// 获取 代公众平台调用 component_access_token
  /// 
  /// 使用授权码换取公众号的接口调用凭据和授权信息 - 第三方平台技术方案 - 微信开放文档
  /// https://developers.weixin.qq.com/doc/oplatform/Third-party_Platforms/2.0/api/Before_Develop/Authorized_Interface_Calling_UnionId.html
  /// </summary>
  public class ComponentAccessToken
  {
    /// <summary>
    /// 第三方平台的 component_access_token，是第三方平台的下文中接口的调用凭据，也叫做令牌（component_access_token）。
    /// </summary>
    public required string component_access_token { get; set; }
    /// <summary>
    /// 	有效期（秒）
    /// </summary>
    public int expires_in { get; set; }
  }
}
