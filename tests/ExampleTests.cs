/*
 * Starts the example host in memory and posts one JSON text message to the mini program endpoint.
 * The test checks that a correct signature gets an encrypted transfer reply, and that a missing
 * signature or a changed timestamp gets 400.
 */
using System.Net;
using System.Security.Cryptography;
using System.Text;
using Microsoft.AspNetCore.Mvc.Testing;
using Xunit;

namespace net.syreRa.Clients.Wechat.Tests;

public class ExampleTests
{
  [Fact]
  public async Task MiniProgramMessageIsAnsweredOnlyWhenSigned()
  {
    await using var example = new WebApplicationFactory<Program>();
    var http = example.CreateClient();
    const string body = """{"ToUserName":"gh_1","FromUserName":"oUser","CreateTime":1,"MsgType":"text","Content":"hi","MsgId":1}""";
    Task<HttpResponseMessage> Post(string query) => http.PostAsync("/wechat/miniprogram/message" + query, new StringContent(body, Encoding.UTF8, "application/json"));

    // 签名：appsettings.json 中小程序的 Token、timestamp、nonce 按字典序拼接后的 SHA-1
    var parts = new[] { "syreRaMiniProgramToken", "1765440000", "n1" };
    Array.Sort(parts, StringComparer.Ordinal);
    var signature = Convert.ToHexStringLower(SHA1.HashData(Encoding.UTF8.GetBytes(string.Concat(parts))));
    var signed = await Post($"?signature={signature}&timestamp=1765440000&nonce=n1");
    Assert.Equal(HttpStatusCode.OK, signed.StatusCode);
    Assert.Contains("\"Encrypt\"", await signed.Content.ReadAsStringAsync());

    // With no query, timestamp, nonce and signature are all empty, and the empty signature never
    // equals a hex hash.
    Assert.Equal(HttpStatusCode.BadRequest, (await Post("")).StatusCode);
    // Only the timestamp changes and the signature stays the same, so the recomputed hash differs
    // and the request is refused.
    Assert.Equal(HttpStatusCode.BadRequest, (await Post($"?signature={signature}&timestamp=1765440001&nonce=n1")).StatusCode);
  }
}
