using Microsoft.AspNetCore.Http;

namespace net.syreRa.WebApi.Helper;

/// <summary>
/// 请求
/// </summary>
public static class HttpRequestHelper
{
  /// <summary>
  /// 读取查询参数，没有时返回默认值
  /// </summary>
  public static string GetQueryValue(this HttpRequest request, string name, string defaultValue)
    => request.Query.TryGetValue(name, out var value) ? value.ToString() : defaultValue;
}
