using System.Text.Json.Serialization;
namespace net.syreRa.Clients.Wechat.Models.Response;

/// <summary>
/// 配送服务
/// </summary>
public class DeliveryDto
{
    /// <summary>
    /// 物流公司编码(参考物流公司编码表) （发货完成时：必填，其他场景：选填）
    /// </summary>
    [JsonPropertyName("delivery_id")]
    public required string DeliveryId { get; set; }

    /// <summary>
    /// 物流公司名称 （发货完成时：必填，其他场景：选填）
    /// </summary>
    [JsonPropertyName("delivery_name")]
    public required string DeliveryName { get; set; }
}
