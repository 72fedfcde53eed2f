using System.Text.Json.Serialization;


namespace net.syreRa.Clients.Wechat.Models
{
  /// <summary>
  /// 优惠详情
  /// </summary>
  public class Promotion_Detail
  {
    /// <summary>
    /// 券ID
    /// </summary>
    public required string coupon_id { get; set; }
    /// <summary>
    /// 优惠名称
    /// </summary>
    public string? name { get; set; }
    /// <summary>
    /// 优惠范围
    /// <para>GLOBAL：全场代金券 SINGLE：单品优惠</para>
    /// </summary>
    public string? scope { get; set; }
    /// <summary>
    /// 优惠类型
    /// <para>
    /// CASH：充值
    /// NOCASH：预充值
    /// </para>
    /// </summary>
    public string? type { get; set; }
    /// <summary>
    /// 优惠券面额
    /// </summary>
    public int amount { get; set; }
    /// <summary>
    /// 活动ID，批次ID
    /// </summary>
    public string? stock_id { get; set; }
    /// <summary>
    /// 微信出资，单位为分
    /// </summary>
    public int wechatpay_contribute { get; set; }
    /// <summary>
    /// 商户出资，单位为分
    /// </summary>
    public int merchant_contribute { get; set; }
    /// <summary>
    /// 其他出资，单位为分
    /// </summary>
    public int other_contribute { get; set; }
    /// <summary>
    /// 优惠币种
    /// </summary>
    public string? currency { get; set; }
    /// <summary>
    /// 单品列表
    /// </summary>
    public Promotion_Goods_Detail[]? goods_detail { get; set; }
  }
  /// <summary>
  /// 优惠的单品
  /// </summary>
  public class Promotion_Goods_Detail
  {
    /// <summary>
    /// 商品编码
    /// </summary>
    public required string goods_id { get; set; }
    /// <summary>
    /// 商品数量，默认为1
    /// </summary>
    public int quantity { get; set; }
    /// <summary>
    /// 商品价格
    /// </summary>
    public int unit_price { get; set; }
    /// <summary>
    /// 商品优惠金额
    /// </summary>
    public int discount_amount { get; set; }
    /// <summary>
    /// 商品备注
    /// </summary>
    public string? goods_remark { get; set; }
  }
  /// <summary>
  /// 支付者
  /// </summary>
  public class Payer
  {
    /// <summary>
    /// 支付者openid
    /// </summary>
    public required string openid { get; set; }
  }
  /// <summary>
  /// 订单金额
  /// </summary>
  public class WechatPayOrderAmount
  {
    /// <summary>
    /// 订单总金额，单位为分。
    /// </summary>
    public int total { get; set; }
    /// <summary>
    /// 用户支付金额，单位为分。
    /// </summary>
    public int payer_total { get; set; }
    /// <summary>
    /// 货币类型
    /// </summary>
    public string? currency { get; set; }
    /// <summary>
    /// 用户支付币种
    /// </summary>
    public string? payer_currency { get; set; }
  }
}
