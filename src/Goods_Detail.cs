using System.Text.Json.Serialization;


namespace net.syreRa.Clients.Wechat.Models
{
  /// <summary>
  /// 退款单中的商品信息
  /// </summary>
  public class Goods_Detail
  {
    /// <summary>
    /// 商户侧商品编码
    /// </summary>
    public required string merchant_goods_id { get; set; }
    /// <summary>
    /// 微信支付商品编码
    /// </summary>
    public string? wechatpay_goods_id { get; set; }
    /// <summary>
    /// 商品描述
    /// </summary>
    public string? goods_name { get; set; }
    /// <summary>
    /// 商品单价，单位为分
    /// </summary>
    public required int unit_price { get; set; }
    /// <summary>
    /// 商品退款金额，以分为单位比如：1元，传入1
    /// </summary>
    public required int refund_amount { get; set; }
    /// <summary>
    /// 退款商品的数量
    /// </summary>
    public required int refund_quantity { get; set; }
  }
}
