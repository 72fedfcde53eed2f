using System;

namespace net.syreRa.Clients.Wechat.Models.Response;

/// <summary>
/// Property names bind to the snake_case JSON fields directly, with no JsonPropertyName attributes,
/// so renaming one changes the field it reads. Each Datum carries one serial number, its validity
/// window and the encrypted certificate, which has to be decrypted before use.
/// </summary>
public class GetCertificatesResult
{
    /// <summary>
    /// 新旧证书混合列表信息,一个数组对象表示一组序列号，可能存在多组。列表里返回的是HTTPS请求时通过TLS协商返回的证书序列号（即支持avaliable=true）或受限制的序列号（即不支持avaliable <> true）。
    /// 根据以上情况分类
    /// 如果要取最新的，则需要找到active=true的报文，解密report_info.ciphertext取出订阅商户的微信支付平台证书序列号
    /// 如果要全部验签的话，则需要遍历所有ave对象
    /// </summary>  
    public required Datum[] data { get; set; }

    /// <summary>
    /// 一个证书对象Model
    /// </summary>
    public class Datum
    {
        /// <summary>
        /// 平台证书序列号
        /// </summary>
        public required string serial_no { get; set; }
        /// <summary>
        /// 生效时间
        /// </summary>
        public DateTime effective_time { get; set; }

        /// <summary>
        /// 失效时间
        /// </summary>
        public DateTime expire_time { get; set; }

        /// <summary>
        /// 密文证书
        /// </summary>
        public required Encrypt_Certificate encrypt_certificate { get; set; }
    }

    /// <summary>
    /// 密文证书
    /// </summary>
    public class Encrypt_Certificate
    {
        /// <summary>
        /// 加密算法
        /// </summary>
        public required string algorithm { get; set; }
        /// <summary>
        /// 随机串
        /// </summary>
        public required string nonce { get; set; }

        /// <summary>
        /// 附加数据
        /// </summary>
        public string? associated_data { get; set; }

        /// <summary>
        /// 密文
        /// </summary>
        public required string ciphertext { get; set; }
    }
}
