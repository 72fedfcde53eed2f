/*
 * Describes one payment API call and builds its URL: BuildUrl puts Route values into the Api path,
 * appends Query as an escaped string, and returns either that relative path or a full absolute URI
 * on the given endpoint.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace net.syreRa.Clients.Wechat.Models.Request;

public class PayRequestV3
{
    /// <summary>
    /// 签名认证apiPath 通常是绝对path字符串，不带query
    /// </summary>
    public required string Api { get; set; }

    public required HttpMethod Method { get; set; }
    /// <summary>
    /// Pairs are written in enumeration order; a null Query adds nothing, while an empty one adds a
    /// lone '?'.
    /// </summary>
    public IEnumerable<KeyValuePair<string, string>>? Query { get; set; }

    public IEnumerable<KeyValuePair<string, string>>? Route { get; set; }
    /// <summary>
    /// 签名认证body
    /// </summary>
    public string? Body { get; set; }

    /// <summary>
    /// 重点：signApiPath 签名用的 path + 完整 query（若有），并确保 query 值经过“不再二次编码”的路径
    /// 拼接 fullUri（用于设置 HttpRequestMessage.RequestUri.AbsoluteUri）
    /// </summary>
    public string BuildUrl(Uri? endpoint=default, bool isTest=false)
    {
        string path = Api;
        if (Route != null)
        {
            foreach (var r in Route)
            {
                // Route values replace literal {key} tokens unescaped, e.g. /v3/orders/{id} with
                // id=42 becomes /v3/orders/42.
                path = path.Replace("{" + r.Key + "}", r.Value);
            }
        }

        // 构造用于签名的 query 字符串
        string queryPart=string.Empty;
        if (Query != null)
        {
            if (isTest)
            {
                // Here authorized_data and partner have the whole key=value escaped, so '='
                // becomes %3D; other keys stay unescaped.
                queryPart += '?' + string.Join('&', Query.Select(q => (q.Key == "authorized_data" || q.Key == "partner") ? Uri.EscapeDataString(q.Key+"="+q.Value) : q.Key+"="+Uri.EscapeDataString(q.Value)));
            }
            else
            {
                queryPart += '?' + string.Join('&', Query.Select(q =>  q.Key+"="+Uri.EscapeDataString(q.Value)));
            }
        }

        var fullUri = endpoint == default
            ? path + queryPart
            : new UriBuilder(endpoint) { Path = path, Query = queryPart }.Uri.AbsoluteUri;

        return fullUri;
    }
    public enum HttpMethod
    {
        GET,
        POST,
        PUT,
        DELETE,
        PATCH,
        HEAD,
        OPTIONS,
        TRACE
    }
}
