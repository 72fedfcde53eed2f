/*
 * Deserializes XML rooted at <xml> into a given class, reusing one cached XmlSerializer per type;
 * unparseable input gives null.
 */
using System;
using System.IO;
using System.Xml.Serialization;

namespace net.syreRa.Clients.Wechat.Helper;

/// <summary>
/// 微信 xml（根元素为 &lt;xml&gt;）
/// </summary>
public static class XmlHelper
{
  /// <summary>
  /// 把微信 xml 解析为指定类型，无法解析时返回 null
  /// </summary>
  public static T? DeserializeXml<T>(string xml) where T : class
  {
    try
    {
      using var reader = new StringReader(xml);
      return (T?)Serializer<T>.Instance.Deserialize(reader);
    }
    catch (InvalidOperationException)
    {
      // XmlSerializer reports malformed or mismatched XML as InvalidOperationException, so such
      // input yields null.
      return null;
    }
  }
  private static class Serializer<T>
  {
    public static readonly XmlSerializer Instance = new(typeof(T), new XmlRootAttribute("xml"));
  }
}
