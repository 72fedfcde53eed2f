using System.Text.Json.Serialization;

namespace net.syreRa.Clients.Wechat.Models.Request;

/// <summary>
/// 发货信息录入
/// </summary>
public class UploadShippingInfoRequest
{
    /// <summary>
    /// 联系方式
    /// </summary>
    public class ContactDto
    {
        /// <summary>
        /// 寄件人联系方式
        /// </summary>
        [JsonPropertyName("consignor_contact")]
        public string? ConsignorContact { get; set; }

        /// <summary>
        /// 收件人联系方式
        /// </summary>
        [JsonPropertyName("receiver_contact")]
        public string? ReceiverContact { get; set; }
    }
}
