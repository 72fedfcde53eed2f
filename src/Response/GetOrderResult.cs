using net.syreRa.Clients.Wechat.Models.Request;
using net.syreRa.WebApi.Repository;
using System;
using System.Text.Json.Serialization;
using UploadShippingInfoRequest = net.syreRa.Clients.Wechat.Models.Request.UploadShippingInfoRequest;

namespace net.syreRa.Clients.Wechat.Models.Response;

/// <summary>
/// Names are snake_case to match the JSON fields without attributes, so renaming a property breaks
/// binding. order is declared non-null but is only set by deserialization. paid_amount is a long,
/// and trade_create_time, pay_time and upload_time are millisecond timestamps kept as long, not
/// DateTime. order_state, delivery_mode and logistics_type are raw int codes. shipping_list
/// defaults to an empty array, so a missing list reads as empty rather than null. contact reuses
/// UploadShippingInfoRequest.ContactDto, so changing that type also changes what this response
/// accepts.
/// </summary>
public class GetOrderResult: MpResult
{
    /// <summary> 订单详情 JSON </summary>
    public WechatOrder order { get; set; } = null!;

    /// <summary>
    /// 微信订单详情
    /// </summary>
    public class WechatOrder
    {
        /// <summary> 【支付单 ID】微信支付单号，微信发起的支付时返回 transaction_Id </summary>
        public required string transaction_id { get; set; }

        /// <summary> 【商户号】下单的微信支付商户号 </summary>
        public required string merchant_id { get; set; }

        /// <summary> 【子商户号】下单的子支付商户 ID </summary>
        public string? sub_merchant_id { get; set; }

        /// <summary> 【商户订单号】自定义的订单单号，微信发起的支付时返回 outTradeNo </summary>
        public required string merchant_trade_no { get; set; }

        /// <summary> 【商品描述】下单时传入的商品描述 </summary>
        public required string description { get; set; }

        /// <summary> 【订单金额】微信支付实际支付的金额 </summary>
        public required long paid_amount { get; set; }

        /// <summary> 【支付用户】对于微信支付用户，则返回用户在商户 appid 下的唯一标识 </summary>
        public required string openid { get; set; }

        /// <summary> 【下单时间】下单的时间 时间戳毫秒 </summary>
        public required long trade_create_time { get; set; }

        /// <summary> 【支付时间】对于微信支付的交易，则返回实际发生支付的时间 时间戳毫秒 </summary>
        public required long pay_time { get; set; }

        /// <summary> 【订单状态】订单状态码 为 0（待支付) 1（支付完成） 2（确认收货） 3（交易完成）4（已退款） </summary>
        public required int order_state { get; set; }

        /// <summary> 【支持时候正在投诉】当前订单是否存在交易投诉 true 或者 false </summary>
        public required bool in_complaint { get; set; }

        /// <summary> 【物流信息】物流配送信息 </summary>
        public WechatOrderShippingInfo shipping { get; set; } = null!;
    }

    /// <summary>
    /// 微信物流信息
    /// </summary>
    public class WechatOrderShippingInfo
    {
        /// <summary> 【发货模式】发货模式，枚举值 1、UNIFIED_DELIVERY（统一发货）2、SPLIT_DELIVERY（分拆发货） </summary>
        public int delivery_mode { get; set; }

        /// <summary> 【物流模式】物流模式，枚举值 1、实体物流配送采用快递公司进行实体物流配送形式 2、同城配送 3、虚拟商品，虚拟商品，例如话费充值，点卡等，无实体配送形式 4、用户自提 </summary>
        public int logistics_type { get; set; }

        /// <summary> 【物流完成】订单发货是否全部完成 </summary>
        public bool finish_shipping { get; set; }

        /// <summary> 【物流描述】订单级别的物流描述：100个字以内 </summary>
        public string? goods_desc { get; set; }

        /// <summary> 【物流数量】发货物流单列表， 若物流全部完成（is_all_delivered = true)，则返回大于1，否则返回 0 </summary>
        public int finish_shipping_count { get; set; }

        /// <summary> 【物流单列表】物流单详情列表, 最多支持 10 单 </summary>
        public WechatShipping[] shipping_list { get; set; }= Array.Empty<WechatShipping>();
    }

    /// <summary>
    /// 微信物流
    /// </summary>
    public class WechatShipping
    {
        /// <summary> 【物流单号】物流单编号，physical 配送、同城配送 为必填 </summary>
        public required string tracking_no { get; set; }

        /// <summary> 【快递公司】快递公司 ID，枚举值 物流公司编码列表 </summary>
        public required string express_company { get; set; }

        /// <summary> 【物流描述】物流备注，发货件列表的备注 </summary>
        public string? goods_desc { get; set; }

        /// <summary> 【上传时间】物流信息上传时间 （物流完成时：必填，其他场景：可填） </summary>
        public long upload_time { get; set; }

        /// <summary> 【物流联系人】本物流单的联系人 （物流完成时：必填，其他场景：不能填） </summary>
        public required UploadShippingInfoRequest.ContactDto contact { get; set; }
    }
}
