namespace net.syreRa.WebApi.Repository;

/// <summary>
/// 事件数据
/// </summary>
public interface IEventData
{
}
