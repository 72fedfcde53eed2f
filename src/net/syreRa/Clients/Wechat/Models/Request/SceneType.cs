namespace net.syreRa.Clients.Wechat.Models.Request;

/// <summary>
/// 检测场景
/// </summary>
public enum SceneType
{
    /// <summary> 资料 </summary>
    Data = 1,
    /// <summary> 评论 </summary>
    Comment = 2,
    /// <summary> 社交日志 </summary>
    SocialLog = 3,
}
