/*
 * Sets one query parameter on a Uri, replacing any existing values, by parsing the query into a
 * collection and rebuilding the Uri.
 */
using System;
using System.Web;

namespace net.syreRa.Helper;

/// <summary>
/// Uri
/// </summary>
public static class UriHelper
{
  /// <summary>
  /// 设置查询参数，返回新的 Uri
  /// </summary>
  public static Uri SetQuery(this Uri uri, string name, string value)
  {
    var query = HttpUtility.ParseQueryString(uri.Query);
    query[name] = value;
    return new UriBuilder(uri) { Query = query.ToString() }.Uri;
  }
}
