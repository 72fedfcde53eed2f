using System;


namespace net.syreRa.Clients.Wechat.Models
{
  /// <summary>
  /// 小程序运行环境
  /// </summary>
  public class MpEnvInfo
  {
    /// <summary>
    /// 读取当前小程序的运行环境。可取值有
    /// develop, trial, release
    /// </summary>
    public string? EnvVersion { get; set; }
    /// <summary>
    /// 微信的 AppId
    /// </summary>
    public string AppId { get; set; } = null!;
    /// <summary>
    /// 微信版本号
    /// </summary>
    public string? Version { get; set; }
  }
}
