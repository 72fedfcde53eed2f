using System.Text.Json.Serialization;


namespace net.syreRa.Clients.Wechat.Models;

/// <summary>
/// 微信返回结果
/// </summary>
public class MpResult
{
  /// <summary>
  /// 返回错误信息
  /// </summary>
  [JsonPropertyName("errmsg")]
  public string? Errmsg { get; set; }
  /// <summary>
  /// 返回码
  /// </summary>
  [JsonPropertyName("errcode")]
  public int Errcode { get; set; }
  /// <summary>
  /// 是否请求成功 0 即成功 
  /// </summary>
  [JsonIgnore]
  public bool IsSuccess => Errcode == 0;
}
