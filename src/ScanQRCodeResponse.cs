using System.Text.Json.Serialization;

namespace net.syreRa.Clients.Wechat.Models
{
  /// <summary>
  /// 微信图片扫码结果
  /// </summary>
  public class ScanQRCodeResponse
  {
    /// <summary>
    /// 错误码
    /// </summary>
    [JsonPropertyName("errcode")]
    public int Errcode { get; set; }
    /// <summary>
    /// 错误信息
    /// </summary>
    [JsonPropertyName("errmsg")]
    public string? Errmsg { get; set; }
    /// <summary>
    /// 识别结果详情
    /// </summary>
    [JsonPropertyName("code_results")]
    public CodeResults[] CodeResults { get; set; } = [];
    /// <summary>
    /// 识别二维码的原图片大小
    /// </summary>
    [JsonPropertyName("img_size")]
    public ImgSize ImgSize { get; set; } = null!;
  }
  /// <summary>
  /// 原图大小
  /// </summary>
  public class ImgSize
  {
    /// <summary>
    /// 原图像的宽度
    /// </summary>
    [JsonPropertyName("w")]
    public int Width { get; set; }
    /// <summary>
    /// 原图像的高度
    /// </summary>
    [JsonPropertyName("h")]
    public int Height { get; set; }
  }
  /// <summary>
  /// 识别结果
  /// </summary>
  public class CodeResults
  {
    /// <summary>
    /// 识别出的条码类型
    /// </summary>
    /// <example>
    /// QR_CODE	二维码
    /// AZTEC	Aztec 2D条码格式
    /// CODABAR	library 使用的条形码格式
    /// CODE_39	39 条形码格式
    /// CODE_93	93 条形码格式
    /// CODE_128	128 条形码格式
    /// DATA_MATRIX	Data Matrix 条形码格式
    /// EAN_8	EAN-8 条形码格式
    /// EAN_13	EAN-13 条形码格式
    /// ITF	ITF 条形码格式
    /// MAXICODE	MaxiCode 条形码格式
    /// PDF_417	PDF417 条形码格式
    /// RSS_14	RSS 14
    /// RSS_EXPANDED	RSS EXPANDED
    /// UPC_A	UPC-A 1D 条形码格式
    /// UPC_E	UPC-E 1D 条形码格式
    /// UPC_EAN_EXTENSION	UPC/EAN 条形码格式
    /// </example>
    [JsonPropertyName("type_name")]
    public string TypeName { get; set; } = null!;
    /// <summary>
    /// 识别出的条码字符串
    /// </summary>
    [JsonPropertyName("data")]
    public string Data { get; set; } = null!;
    /// <summary>
    /// 条码在原图像中的位置坐标
    /// </summary>
    [JsonPropertyName("pos")]
    public Pos Pos { get; set; } = null!;
  }
}
