using System.Diagnostics.CodeAnalysis;
using System.Text.Json;

namespace net.syreRa.Helper;

/// <summary>
/// Json
/// </summary>
public static class JsonHelper
{
  private static readonly JsonSerializerOptions Compact = new();
  private static readonly JsonSerializerOptions Indented = new() { WriteIndented = true };
  /// <summary>
  /// 序列化为 Json 文本
  /// </summary>
  /// <param name="value"></param>
  /// <param name="indented">是否缩进</param>
  public static string ToJson<T>(T value, bool indented) => JsonSerializer.Serialize(value, indented ? Indented : Compact);
  /// <summary>
  /// 把 Json 文本解析为指定类型，无法解析时返回 null
  /// </summary>
  public static T? TryDeserialize<T>(string json) => TryDeserialize<T>(json, out var result) ? result : default;
  /// <summary>
  /// 尝试把 Json 文本解析为指定类型
  /// </summary>
  public static bool TryDeserialize<T>(string json, [NotNullWhen(true)] out T? result)
  {
    try
    {
      result = JsonSerializer.Deserialize<T>(json);
    }
    catch (JsonException)
    {
      result = default;
    }
    return result != null;
  }
}
