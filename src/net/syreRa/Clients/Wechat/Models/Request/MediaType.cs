namespace net.syreRa.Clients.Wechat.Models.Request;

/// <summary>
/// 媒体类型
/// </summary>
public enum MediaType
{
    /// <summary> 音频 </summary>
    Audio = 1,
    /// <summary> 图片 </summary>
    Image = 2,
}
