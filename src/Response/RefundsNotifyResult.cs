using System;

namespace net.syreRa.Clients.Wechat.Models.Response;

/// <summary>
/// Required members make deserialization throw when they are absent. success_time is non-nullable,
/// so for CLOSED or ABNORMAL notices without it, it reads as DateTime.MinValue. refund_status is
/// plain text to compare against the literal codes. Amounts are in fen: total 1000 with refund 300
/// means ¥3.00 refunded out of ¥10.00.
/// </summary>
public class RefundsNotifyResult
{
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
    /// 商户系统内部的退款单号，商户系统内部唯一，只能是数字、大小写字母_-|*@ 组成的订单号。
    /// </summary>
    public required string out_refund_no { get; set; }
    /// <summary>
    /// 微信支付退款单号。
    /// </summary>
    public required string refund_id { get; set; }

    /// <summary>
    /// 退款状态， SUCCESS: 退款成功 CLOSED: 退款关闭 ABNORMAL: 退款异常。
    /// </summary>
    public required string refund_status { get; set; }

    /// <summary>
    /// 退款成功时间，当退款状态为退款成功时有返回，遵循rfc3339标准格式，格式为YYYY-MM-DDTHH:mm:ss+TIMEZONE YYYY-MM-DD表示年月日 T出现在字符串中，表示time元素的开头 HH:mm:ss表示时分秒 TIMEZONE表示时区（+08:00表示东八区时间，领先UTC 8小时，即北京时间）。例如：2015-05-20T13:29:35+08:00表示北京时间2015年5月20日 13点29分35秒。
    /// </summary>
    public DateTime success_time { get; set; }

    /// <summary>
    /// 取当前退款单的退款入账方 退款入账账户：①退回银行卡：{银行名称}{卡类型}{卡尾号} ②退回支付用户零钱:支付用户零钱 ③退还商户:商户基本账户商户结算银行账户 ④退回支付用户零钱通:支付用户零钱通。
    /// </summary>
    public required string user_received_account { get; set; }

    /// <summary>
    /// 金额信息
    /// </summary>
    public required RefundsNotifyAmount amount { get; set; }
    
    /// <summary>
    /// 退款金额信息
    /// </summary>
    public class RefundsNotifyAmount
    {
        /// <summary>
        /// 订单金额，指订单总金额，单位为分。
        /// </summary>
        public int total { get; set; }
       
        /// <summary>
        /// 退款金额，退款金额，单位为分，只能为整数，不能超过原订单支付金额。
        /// </summary>
        public int refund { get; set; }

        /// <summary>
        /// 用户支付金额。
        /// </summary>
        public int payer_total { get; set; }


        /// <summary>
        /// 退款给用户的金额，不包括所有优惠券金额。
        /// </summary>
        public int payer_refund { get; set; }
    }
}
