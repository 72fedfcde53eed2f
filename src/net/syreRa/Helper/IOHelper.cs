using System.IO;

namespace net.syreRa.Helper;

/// <summary>
/// 流
/// </summary>
public static class IOHelper
{
  /// <summary>
  /// 回到流的开头
  /// </summary>
  public static void Reset(Stream stream) => stream.Position = 0;
}
