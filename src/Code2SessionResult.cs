using System.Text.Json.Serialization;


namespace net.syreRa.Clients.Wechat.Models
{
  /// <summary>
  /// miniProgram.loginResult
  /// </summary>
  public class Code2SessionResult
  {
    /// <summary>
    /// 返回码
    /// </summary>
    [JsonPropertyName("errcode")]
    public int Errcode { get; set; }
    /// <summary>
    /// 用户唯一标识
    /// </summary>
    [JsonPropertyName("openid")]
    public string? Openid { get; set; }
    /// <summary>
    /// 会话密钥
    /// </summary>
    [JsonPropertyName("session_key")]
    public string SessionKey { get; set; } = null!;
    /// <summary>
    /// 用户在开放平台的唯一标识符，在满足 UnionID 下发条件的情况下会返回，详见 UnionID 机制说明。
    /// </summary>
    [JsonPropertyName("unionid")]
    public string? Unionid { get; set; }
    /// <summary>
    /// 错误信息
    /// </summary>
    [JsonPropertyName("errmsg")]
    public string? Errmsg { get; set; }
  }
}
