using System.Text.Json.Serialization;

namespace net.syreRa.Clients.Wechat.Models
{
  /// <summary>
  /// 检测状态详情
  /// </summary>
  public class CheckResult
  {
    /// <summary>
    /// 建议，有risky、pass、review三种值
    /// </summary>
    [JsonPropertyName("suggest")]
    public string Suggest { get; set; } = null!;
    /// <summary>
    /// 命中标签枚举值。
    /// 100 正常；
    /// 10001	广告；
    /// 20001	时政；
    /// 20002	色情；
    /// 20003	辱骂；
    /// 20004	违法犯罪；
    /// 20005	欺诈；
    /// 20006	恶意营销；
    /// 20008	低俗；
    /// 20012	低质灌水；
    /// 21000	其他
    /// </summary>
    [JsonPropertyName("label")]
    public int Label { get; set; }
    /// <summary>
    /// 是否通过
    /// </summary>
    public bool IsPass => Suggest == "pass";
  }
  /// <summary>
  /// 检测结果明细
  /// </summary>
  public class CheckResultDetail
  {
    /// <summary>
    /// 建议，有risky、pass、review三种值
    /// </summary>
    [JsonPropertyName("suggest")]
    public string Suggest { get; set; } = null!;
    /// <summary>
    /// 命中标签枚举值。
    /// 100 正常；
    /// 10001	广告；
    /// 20001	时政；
    /// 20002	色情；
    /// 20003	辱骂；
    /// 20004	违法犯罪；
    /// 20005	欺诈；
    /// 20006	恶意营销；
    /// 20007 内容存在安全风险（用于前端P1无法判断的广泛拦截场景）；
    /// 20008	低俗；
    /// 20012	低质灌水；
    /// 21000	其他
    /// </summary>
    [JsonPropertyName("label")]
    public int Label { get; set; }
    /// <summary>
    /// 0:正常
    /// </summary>
    [JsonPropertyName("errcode")]
    public int Errcode { get; set; }
    /// <summary>
    /// 百分比 放大 10000 倍，例如：100 表示 1%
    /// </summary>
    [JsonPropertyName("prob")]
    public int Prob { get; set; }
    /// <summary>
    /// 标记苹果审核的关键词
    /// </summary>
    [JsonPropertyName("keyword")]
    public string? Keyword { get; set; }
    /// <summary>
    /// 命中何种策略
    /// </summary>
    /// <example>
    /// default 默认策略
    /// weapp_detectionJson
    /// </example>
    [JsonPropertyName("strategy")]
    public string? Strategy { get; set; }
  }
}
