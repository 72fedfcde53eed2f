namespace net.syreRa.Clients.Wechat.Models.Request;

/// <summary>
/// 小程序登陆请求
/// </summary>
public class MiniProgramLoginRequest
{
    /// <summary>
    /// 授权码
    /// </summary>
    public string Code { get; set; } = null!;
    /// <summary>
    /// 设备ID
    /// </summary>
    public string DeviceId { get; set; } = null!;
}
