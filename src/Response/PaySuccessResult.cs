using System;

namespace net.syreRa.Clients.Wechat.Models.Response;

/// <summary>
/// The required members make System.Text.Json throw when any of them is absent. success_time is a
/// non-nullable DateTime, so a missing value becomes DateTime.MinValue. amount is declared non-null
/// but is only set by deserialization. scene_info and promotion_detail may be null.
/// </summary>
public class PaySuccessResult
{
    /// <summary>
    /// 直连商户申请的公众号或移动应用appid。
    /// </summary>
    public required string appid { get; set; }

    /// <summary>
    /// 直连商户的商户号，由微信支付生成并下发。
    /// </summary>
    public required string mchid { get; set; }

    /// <summary>
    /// 商户系统内部订单号，只能是数字、大小写字母_-*且在同一个商户号下唯一。
    /// </summary>
    public required string out_trade_no { get; set; }

    /// <summary>
    /// 微信支付系统生成的订单号。
    /// </summary>
    public required string transaction_id { get; set; }

    /// <summary>
    /// 交易类型， JSAPI：公众号支付 NATIVE：扫码支付 APP：APP支付 MICROPAY：付款码支付（正扫） MWEB：H5支付 FACEPAY：刷脸支付。
    /// </summary>
    public required string trade_type { get; set; }

    /// <summary>
    /// 交易状态， SUCCESS：支付成功 REFUND：转入退款 NOTPAY：未支付 CLOSED：已关闭 REVOKED：已撤销（仅付款码支付会返回） USERPAYING：用户支付中（仅付款码支付会返回）PAYERROR：支付失败（仅付款码支付会返回）。
    /// </summary>
    public required string trade_state { get; set; }

    /// <summary>
    /// 交易状态描述。
    /// </summary>
    public required string trade_state_desc { get; set; }

    /// <summary>
    /// 银行类型，采用字符串类型的银行标识，银行类型见银行列表。
    /// </summary>
    public required string bank_type { get; set; }

    /// <summary>
    /// 附加数据，在查询API和支付通知中原样返回，可作为自定义参数使用，实际情况下只有支付完成状态才会返回该字段。
    /// </summary>
    public string? attach { get; set; }

    /// <summary>
    /// 支付完成时间，遵循rfc3339标准格式，格式为YYYY-MM-DDTHH:mm:ss+TIMEZONE，YYYY-MM-DD表示年月日，T出现在字符串中，表示time元素的开头，HH:mm:ss表示时分秒，TIMEZONE表示时区（+08:00表示东八区时间，领先UTC 8小时，即北京时间）。例如：2015-05-20T13:29:35+08:00表示，北京时间2015年5月20日13点29分35秒。
    /// </summary>
    public DateTime success_time { get; set; }

    /// <summary>
    /// 支付者信息。
    /// </summary>
    public required Payer payer { get; set; }

    /// <summary>
    /// 支付场景描述。
    /// </summary>
    public Scene_Info? scene_info { get; set; }

    /// <summary>
    /// 优惠功能，享受优惠时返回该字段。
    /// </summary>
    public Promotion_Detail[]? promotion_detail { get; set; }

    /// <summary> 订单金额信息 </summary>
    public WechatPayOrderAmount amount { get; set; } = null!;

    /// <summary>
    /// 微信场景描述
    /// </summary>
    public class Scene_Info
    {
        /// <summary>
        /// 商户端设备号（门店号或收银设备ID）。 注意：PC网页或公众号内支付可以传"WEB"。
        /// </summary>
        public required string device_id { get; set; }
    }
}
