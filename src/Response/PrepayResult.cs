/*
 * Holds the prepay_id returned when a prepay order is created.
 */
namespace net.syreRa.Clients.Wechat.Models.Response;

public class PrepayResult
{
    /// <summary>
    /// 预支付交易会话标识。用于后续接口调用中使用，该值有效期为2小时
    /// </summary>
    public string prepay_id { get; set; } = null!;
}
