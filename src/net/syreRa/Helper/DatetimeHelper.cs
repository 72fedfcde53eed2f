using System;

namespace net.syreRa.Helper;

/// <summary>
/// 时间
/// </summary>
public static class DatetimeHelper
{
  /// <summary>
  /// 转为 Unix 时间戳（秒）
  /// </summary>
  public static long ToUnixStampDateTime(DateTime dateTime) => new DateTimeOffset(dateTime).ToUnixTimeSeconds();
}
