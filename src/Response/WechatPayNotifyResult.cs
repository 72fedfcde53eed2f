using Microsoft.AspNetCore.Http;
using System;
using System.Text.Json.Serialization;

namespace net.syreRa.Clients.Wechat.Models.Response;

/// <summary>
/// Plaintext is JsonIgnore, so deserialization never fills it and it stays null despite null!. It
/// has to be assigned separately. Every resource field is nullable and needs checking before it is
/// decrypted.
/// </summary>
public class WechatPayNotifyResult
{
    /// <summary> 通知ID </summary>
    public string id { get; set; } = null!;

    /// <summary> 通知创建时间 </summary>
    public DateTime create_time { get; set; }

    /// <summary> 明文 </summary>
    [JsonIgnore]
    public string Plaintext { get; set; } = null!;

    /// <summary> 数据类型 </summary>
    public string resource_type { get; set; } = null!;

    /// <summary> 类型,见 https://pay.weixin.qq.com/docs/merchant/apis/payment-notice/transaction/payment-success.html </summary>
    public string event_type { get; set; } = null!;

    /// <summary> 摘要 </summary>
    public string summary { get; set; } = null!;

    /// <summary> 通知资源数据 </summary>
    public Resource resource { get; set; } = null!;

    /// <summary> 通知资源数据 </summary>
    public class Resource
    {
        /// <summary> 附加数据 </summary>
        public string? associated_data { get; set; }

        /// <summary> 数据对象类型 </summary>
        public string? original_type { get; set; }

        /// <summary> 对开启结果数据进行加密的加密算法，目前只支持AEAD_AES_256_GCM </summary>
        public string? algorithm { get; set; }

        /// <summary> 数据密文 </summary>
        public string? ciphertext { get; set; }

        /// <summary> 随机串 </summary>
        public string? nonce { get; set; }
    }
}
