using System;

namespace net.syreRa.Clients.Wechat.Models.Response;

/// <summary>
/// Almost every member is nullable, so a partial response still deserializes. success_time and
/// create_time are non-nullable DateTime values, so when they are absent they read as
/// DateTime.MinValue. This is expected for success_time until status is SUCCESS. status and
/// funds_account are plain text, not enums.
/// </summary>
public class RefundsResult
{
    /// <summary>
    /// 微信支付退款单号
    /// </summary>
    public string? refund_id { get; set; }

    /// <summary>
    /// 商户系统内部的退款单号，商户系统内部唯一，只能是数字、大小写字母_-|*@ 组成的订单号。
    /// </summary>
    public string? out_refund_no { get; set; }

    /// <summary>
    /// 微信支付系统生成的订单号。
    /// </summary>
    public string? transaction_id { get; set; }

    /// <summary>
    /// 商户系统内部订单号，只能是数字、大小写字母_-*且在同一个商户号下唯一。
    /// </summary>
    public string? out_trade_no { get; set; }

    /// <summary>
    /// 退款渠道。
    /// </summary>
    public string? channel { get; set; }

    /// <summary>
    /// 取当前退款单的退款入账方 退款入账账户：①退回银行卡：{银行名称}{卡类型}{卡尾号} ②退回支付用户零钱:支付用户零钱 ③退还商户:商户基本账户、商户结算银行账户 ④退回支付用户零钱通:支付用户零钱通。
    /// </summary>
    public string? user_received_account { get; set; }

    /// <summary>
    /// 退款成功时间，当退款状态为退款成功时有返回，遵循rfc3339标准格式，格式为YYYY-MM-DDTHH:mm:ss+TIMEZONE， YYYY-MM-DD 表示年月日 ，T 出现在字符串中，表示time元素的开头 ，HH:mm:ss表示时分秒， TIMEZONE表示时区（+08:00表示东八区时间，领先UTC8小时，即北京时间）。例如北京时间2015年5月20日 13点29分35秒表示为2015-05-20T13:29:35+08:00。
    /// </summary>
    public DateTime success_time { get; set; }

    /// <summary>
    /// 创建时间，退款受理时间，遵循rfc3339标准格式，格式为YYYY-MM-DDTHH:mm:ss+TIMEZONE， YYYY-MM-DD 表示年月日 ，T 出现在字符串中，表示time元素的开头 ，HH:mm:ss表示时分秒，TIMEZONE表示时区（+08:00表示东八区时间，领先UTC8小时，即北京时间）。例如北京时间2015年5月20日 13点29分35秒表示为2015-05-20T13:29:35+08:00。
    /// </summary>
    public DateTime create_time { get; set; }

    /// <summary>
    /// 退款状态， SUCCESS:退款成功 CLOSED:退款关闭 PROCESSING:退款处理中 ABNORMAL:退款异常。
    /// </summary>
    public string? status { get; set; }

    /// <summary>
    /// 退款资金来源，如果未返回本字段，说明本次退款是全部使用未结算资金退款。PENDING_UNSETTLED://退款金额使用充电宝未结算资金退款（仅对微信充电宝订单生效）OPERATION_RECHARGE_ACCOUNT://退款金额使用平台服务费账户退款（仅对微信充电宝订单生效REALTIME_CHARGE://退款金额使用实时充账户退款（仅普通交易订单生效）。
    /// </summary>
    public string? funds_account { get; set; }

    /// <summary>
    /// All amounts are in fen. For example, total 1000 with refund 500 is half of a ¥10.00 order.
    /// settlement_refund is refund minus the non-recharge coupon refund: refund 500 with a 100
    /// NOCASH coupon gives 400. The whole object may be null.
    /// </summary>
    public Amount? amount { get; set; }

    /// <summary>
    /// Uses the nested Promotion_Detail below. Its refund_amount follows refund × coupon amount /
    /// order total. For example, refund 500 with a 200 coupon on a 1000 order gives 100.
    /// </summary>
    public Promotion_Detail[]? promotion_detail { get; set; }

    /// <summary>
    /// 金额  订单金额、退款金额、用户实付金额、应结退款金额、应结订单金额、退款优惠券信息
    /// </summary>
    public class Amount
    {
        /// <summary>
        /// 订单金额，指商户订单金额，单位为分。
        /// </summary>
        public int total { get; set; }
        /// <summary>
        /// 退款金额，退款金额，单位为分，只能为整数，不能超过原订单支付金额。如果有使用营销，可能会存在优惠券金额，则退款金额可能会小于支付金额。
        /// </summary>
        public int refund { get; set; }

        /// <summary>
        /// 用户退款金额，去掉非充值代金券退款金额后的退款金额，退款金额=申请退款金额-非充值代金券退款金额，退款金额<=申请退款金额。
        /// </summary>
        public int payer_refund { get; set; }

        /// <summary>
        /// 应结退款金额，去掉非充值代金券金额后的退款金额，如有，应结退款金额=退款金额-非充值代金券退款金额，说明：objref为非必填参数。
        /// </summary>
        public int settlement_refund { get; set; }

        /// <summary>
        /// 应结订单金额，应结订单金额=订单金额-免充值代金券金额，应结订单金额<=订单金额，如有。
        /// </summary>
        public int settlement_total { get; set; }

        /// <summary>
        /// 优惠退款金额。
        /// </summary>
        public int discount_refund { get; set; }

        /// <summary>
        /// 币种类型 CNY：人民币。
        /// </summary>
        public string? currency { get; set; }

        /// <summary>
        /// 退款手续费, 用于标识出此笔退款扣除的手续费 注：如果支付交易中已标识出手续费，则退款时原手续费也会全额退款。
        /// </summary>
        public int refund_fee { get; set; }

        /// <summary>
        /// Lists the accounts that funded the refund, each with its amount in fen. It may be null
        /// when the response does not include it.
        /// </summary>
        public From[]? from { get; set; }

        /// <summary>
        /// 用户支付金额，指用户支付金额，单位为分（扣除充值代金券金额后的实际支付金额）
        /// </summary>
        public int payer_total { get; set; }
    }

    /// <summary>
    /// 退款入账账户
    /// </summary>
    public class From
    {
        /// <summary>
        /// 退款出资账户及金额 基本账户、运营账户、基本账户-现金账户。
        /// </summary>
        public required string account { get; set; }

        /// <summary>
        /// 对应账户出资金额。
        /// </summary>
        public required int amount { get; set; }
    }

    /// <summary>
    /// 退款商品优惠信息
    /// </summary>
    public class Promotion_Detail
    {
        /// <summary>
        /// 优惠券ID。
        /// </summary>
        public string? promotion_id { get; set; }

        /// <summary>
        /// 优惠范围。
        /// </summary>
        public string? scope { get; set; }

        /// <summary>
        /// 代金券类型 （NOTE：CASH--充值代金券 NOCASH--非充值代金券   订单使用券类型为NOCASH，则退款时说明详情。
        /// </summary>
        public string? type { get; set; }

        /// <summary>
        /// 优惠券面额。
        /// </summary>
        public int amount { get; set; }

        /// <summary>
        /// 优惠退款金额=退款金额*(优惠券面额/订单金额)
        /// </summary>
        public int refund_amount { get; set; }

        /// <summary>
        /// 单品列表。
        /// </summary>
        public Goods_Detail[]? goods_detail { get; set; }
    }
}
