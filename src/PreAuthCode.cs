namespace net.syreRa.Clients.Wechat.Models
{
  /// <summary>
  /// 预授权码
  /// </summary>
  public class PreAuthCode
  {
    /// <summary>
    /// 预授权码
    /// </summary>
    public required string pre_auth_code { get; set; }
    /// <summary>
    /// 有效期（秒）
    /// </summary>
    public int expires_in { get; set; }
  }
}
