/*
 * Drives ThirdPartyPlatformsClient against FakeWechat, which answers each Wechat path with a fixed
 * JSON reply and records the path, query and JSON body of every request. Tests build signed,
 * encrypted pushes with the same token and key the client is configured with and feed them to
 * AuthorizeEventAsync. They then check what the client sent on later calls, showing how state
 * carried by one push reaches a later request. xUnit creates a new class instance per test, so the
 * recorded list and the client start fresh each time.
 */
using System.Collections.Specialized;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Web;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging.Abstractions;
using Microsoft.Extensions.Options;
using net.syreRa.Clients.Wechat.Configurations;
using Tencent;
using Xunit;
using static net.syreRa.Clients.Wechat.ThirdPartyPlatformsClient;

namespace net.syreRa.Clients.Wechat.Tests;

public class ThirdPartyPlatformsClientTests
{
  /// <summary>
  /// 按微信的方式应答并记下发出的请求
  /// </summary>
  private class FakeWechat : HttpMessageHandler, IHttpClientFactory
  {
    /// <summary>
    /// Sent keeps every request in order, and Last picks the most recent one for a path.
    /// </summary>
    public readonly List<(string Path, NameValueCollection Query, JsonElement Body)> Sent = [];
    /// <summary>
    /// Status applies to every later reply; OAuth2SignIn sets it to BadGateway to make a call fail.
    /// </summary>
    public HttpStatusCode Status = HttpStatusCode.OK;
    /// <summary>
    /// Acting as its own factory, every client it hands out sends through this handler, whatever
    /// name is asked for.
    /// </summary>
    public HttpClient CreateClient(string name) => new(this);
    protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
    {
      // A request without content is recorded as JSON null so that JsonDocument.Parse still
      // succeeds; a body that is not JSON would make Parse throw and the call fail.
      var body = request.Content == null ? "null" : await request.Content.ReadAsStringAsync(cancellationToken);
      var path = request.RequestUri!.AbsolutePath;
      Sent.Add((path, HttpUtility.ParseQueryString(request.RequestUri.Query), JsonDocument.Parse(body).RootElement));
      // Any path not listed, such as the two OAuth2 token paths, gets the user access-token reply.
      var answer = path switch
      {
        "/cgi-bin/component/api_component_token" => """{"component_access_token":"cat","expires_in":7200}""",
        "/cgi-bin/component/api_create_preauthcode" => """{"pre_auth_code":"pac","expires_in":1800}""",
        "/cgi-bin/component/api_query_auth" => """{"authorization_info":{"authorizer_appid":"wxa","authorizer_access_token":"aat","expires_in":7200,"authorizer_refresh_token":"art1","func_info":[{"funcscope_category":{"id":1}}]}}""",
        "/cgi-bin/component/api_authorizer_token" => """{"authorizer_access_token":"aat2","expires_in":7200,"authorizer_refresh_token":"art2"}""",
        "/sns/userinfo" => """{"openid":"oU","nickname":"Ann","sex":2,"province":"GD","city":"SZ","country":"CN","headimgurl":"h","privilege":[]}""",
        _ => """{"access_token":"uat","expires_in":7200,"refresh_token":"urt","openid":"oU","scope":"snsapi_userinfo"}""",
      };
      // The body is the same whatever Status is set, so only the status code differs on failure.
      return new HttpResponseMessage(Status) { Content = new StringContent(answer, Encoding.UTF8, "application/json") };
    }
    public (string Path, NameValueCollection Query, JsonElement Body) Last(string path) => Sent.Last(s => s.Path == path);
  }

  private readonly FakeWechat wechat = new();
  private readonly ThirdPartyPlatformsClient client;
  /// <summary>
  /// Same token, key and AppId as the client's settings, so pushes built here pass the client's
  /// checks.
  /// </summary>
  private readonly WXBizMsgCrypt crypt = new(WechatVector.Token, WechatVector.EncodingAESKey, WechatVector.AppId);

  public ThirdPartyPlatformsClientTests()
  {
    var settings = new WechatSettings { ThirdPartyPlatforms = { AppId = WechatVector.AppId, AppSecret = "secret", Token = WechatVector.Token, EncodingAESKey = WechatVector.EncodingAESKey } };
    client = new ThirdPartyPlatformsClient(wechat, Options.Create(settings), NullLogger<MiniProgramClient>.Instance);
  }

  private static HttpRequest Request(string body, string timestamp, string nonce, string signature)
  {
    var context = new DefaultHttpContext();
    // The query has the shape of an encrypted push: encrypt_type aes, with msg_signature computed
    // over the Encrypt element.
    context.Request.QueryString = QueryString.Create(new Dictionary<string, string?> { ["timestamp"] = timestamp, ["nonce"] = nonce, ["encrypt_type"] = "aes", ["msg_signature"] = signature });
    context.Request.Body = new MemoryStream(Encoding.UTF8.GetBytes(body));
    return context.Request;
  }

  /// <summary>
  /// 按微信的方式加密并签名一条推送
  /// </summary>
  private HttpRequest Push(string plain)
  {
    var encrypt = crypt.Encrypt(plain);
    var signature = string.Empty;
    // The signature covers the ciphertext with a fixed timestamp and nonce, and the same values go
    // into the query so the client's check matches.
    WXBizMsgCrypt.GenerateSignature(WechatVector.Token, "1700000000", "42", encrypt, ref signature);
    // The outer XML carries only AppId and Encrypt; the push itself is inside the ciphertext.
    return Request($"<xml><AppId>{WechatVector.AppId}</AppId><Encrypt><![CDATA[{encrypt}]]></Encrypt></xml>", "1700000000", "42", signature);
  }

  /// <summary>
  /// Authorize push for the given InfoType, naming authorizer wxa and authorization code ac.
  /// </summary>
  private static string AuthorizePush(string infoType) =>
    $"<xml><AppId>{WechatVector.AppId}</AppId><CreateTime>1</CreateTime><InfoType>{infoType}</InfoType><AuthorizerAppid>wxa</AuthorizerAppid><AuthorizationCode>ac</AuthorizationCode></xml>";

  [Fact]
  public async Task CheckMsgSignature()
  {
    // The untouched sample passes, and the next lines change one thing each (signature, timestamp,
    // an emptied body, a body without Encrypt); each must give false, not throw.
    Assert.True(await client.CheckMsgSignatureAsync(Request(WechatVector.Body, WechatVector.Timestamp, WechatVector.Nonce, WechatVector.MsgSignature)));
    Assert.False(await client.CheckMsgSignatureAsync(Request(WechatVector.Body, WechatVector.Timestamp, WechatVector.Nonce, "0" + WechatVector.MsgSignature[1..])));
    Assert.False(await client.CheckMsgSignatureAsync(Request(WechatVector.Body, "1409659814", WechatVector.Nonce, WechatVector.MsgSignature)));
    Assert.False(await client.CheckMsgSignatureAsync(Request("", WechatVector.Timestamp, WechatVector.Nonce, WechatVector.MsgSignature)));
    Assert.False(await client.CheckMsgSignatureAsync(Request("<xml><AppId>x</AppId></xml>", WechatVector.Timestamp, WechatVector.Nonce, WechatVector.MsgSignature)));
  }

  [Fact]
  public async Task CheckAndDecodeMsg()
  {
    // Decoding returns the code with the plaintext, or an empty string on failure. An empty body
    // gives -1, a code outside the WXBizMsgCrypt ones, while a bad signature keeps -40001.
    Assert.Equal((0, WechatVector.Plain), await client.CheckAndDecodeMsgAsync(Request(WechatVector.Body, WechatVector.Timestamp, WechatVector.Nonce, WechatVector.MsgSignature)));
    Assert.Equal((-40001, ""), await client.CheckAndDecodeMsgAsync(Request(WechatVector.Body, WechatVector.Timestamp, WechatVector.Nonce, "0" + WechatVector.MsgSignature[1..])));
    Assert.Equal((-1, ""), await client.CheckAndDecodeMsgAsync(Request("", WechatVector.Timestamp, WechatVector.Nonce, WechatVector.MsgSignature)));
  }

  [Fact]
  public async Task PushedTicketIsSentForTheComponentToken()
  {
    // The ticket from this push is what the client must later send, with AppId and secret, when it
    // requests the component token.
    await client.AuthorizeEventAsync(Push($"<xml><AppId>{WechatVector.AppId}</AppId><CreateTime>1</CreateTime><InfoType>component_verify_ticket</InfoType><ComponentVerifyTicket>ticket@@@1</ComponentVerifyTicket></xml>"));

    Assert.Equal("cat", (await client.GetApiComponentTokenAsync()).component_access_token);
    var body = wechat.Last("/cgi-bin/component/api_component_token").Body;
    Assert.Equal((WechatVector.AppId, "secret", "ticket@@@1"), (body.GetProperty("component_appid").GetString(), body.GetProperty("component_appsecret").GetString(), body.GetProperty("component_verify_ticket").GetString()));
  }

  [Fact]
  public async Task PreAuthCodeGoesIntoTheAuthorizationUrl()
  {
    // No ticket was pushed in this test, yet the call still carries component token cat, fetched
    // from the fake first.
    var code = await client.GetPreAuthCodeAsync();
    Assert.Equal("cat", wechat.Last("/cgi-bin/component/api_create_preauthcode").Query["component_access_token"]);

    // A redirect_uri with its own query must come back intact after parsing, which shows it is
    // encoded as one value; auth_type is 1.
    var url = new Uri(client.GetAuthorizationUrl("http://127.0.0.1:5000/done?a=1&b=2", code.pre_auth_code));
    var query = HttpUtility.ParseQueryString(url.Query);
    Assert.Equal("https://mp.weixin.qq.com/cgi-bin/componentloginpage", url.GetLeftPart(UriPartial.Path));
    Assert.Equal((WechatVector.AppId, "pac", "http://127.0.0.1:5000/done?a=1&b=2", "1"), (query["component_appid"], query["pre_auth_code"], query["redirect_uri"], query["auth_type"]));
  }

  [Fact]
  public async Task AuthorizePushesKeepAndForgetTheRefreshToken()
  {
    // The authorized push makes the client exchange code ac at api_query_auth and keep the
    // returned refresh token art1 for wxa.
    await client.AuthorizeEventAsync(Push(AuthorizePush("authorized")));
    Assert.Equal("ac", wechat.Last("/cgi-bin/component/api_query_auth").Body.GetProperty("authorization_code").GetString());

    Assert.Equal("aat2", (await client.GetAuthorizerTokenAsync("wxa")).authorizer_access_token);
    // The first authorizer token request sends art1, and the reply brings art2.
    var sent = wechat.Last("/cgi-bin/component/api_authorizer_token");
    Assert.Equal(("cat", "wxa", "art1"), (sent.Query["component_access_token"], sent.Body.GetProperty("authorizer_appid").GetString(), sent.Body.GetProperty("authorizer_refresh_token").GetString()));
    // The second call must send art2, showing that the stored refresh token is replaced by the one
    // in each reply.
    await client.GetAuthorizerTokenAsync("wxa");
    Assert.Equal("art2", wechat.Last("/cgi-bin/component/api_authorizer_token").Body.GetProperty("authorizer_refresh_token").GetString());

    // After unauthorized, the stored token is gone and the request goes out with an empty refresh
    // token rather than failing.
    await client.AuthorizeEventAsync(Push(AuthorizePush("unauthorized")));
    await client.GetAuthorizerTokenAsync("wxa");
    Assert.Equal("", wechat.Last("/cgi-bin/component/api_authorizer_token").Body.GetProperty("authorizer_refresh_token").GetString());
  }

  [Fact]
  public async Task PushThatIsNotAnAuthorizeEventIsIgnored()
  {
    // A bad signature and a signed push that is not an authorize event both leave the client
    // silent, so no request reaches the fake.
    await client.AuthorizeEventAsync(Request(WechatVector.Body, WechatVector.Timestamp, WechatVector.Nonce, "bad"));
    await client.AuthorizeEventAsync(Request(WechatVector.Body, WechatVector.Timestamp, WechatVector.Nonce, WechatVector.MsgSignature));
    Assert.Empty(wechat.Sent);
  }

  [Fact]
  public async Task OAuth2SignIn()
  {
    // The redirect URI is percent-encoded in lowercase hex, component_appid is this platform's
    // AppId, and the URL ends with #wechat_redirect.
    var url = client.GenerateOAuth2Url("wxa", "http://127.0.0.1:5000/cb", OAuth2Scope.snsapi_userinfo, "s1");
    Assert.Equal($"https://open.weixin.qq.com/connect/oauth2/authorize?appid=wxa&redirect_uri=http%3a%2f%2f127.0.0.1%3a5000%2fcb&response_type=code&scope=snsapi_userinfo&state=s1&component_appid={WechatVector.AppId}#wechat_redirect", url);
    // The static overload takes the component AppId as its first argument instead of reading it
    // from settings.
    Assert.Contains("&scope=snsapi_base&state=s2&component_appid=wxc#", GenerateOAuth2Url("wxc", "wxa", "http://x", OAuth2Scope.snsapi_base, "s2"));

    // The code exchange goes to the component access_token path with grant_type authorization_code
    // and the component token as query values.
    var token = await client.GetOAuth2TokenByCodeAsync("wxa", "code1");
    var sent = wechat.Last("/sns/oauth2/component/access_token").Query;
    Assert.Equal(("wxa", "code1", "authorization_code", WechatVector.AppId, "cat"), (sent["appid"], sent["code"], sent["grant_type"], sent["component_appid"], sent["component_access_token"]));
    Assert.Equal(("uat", "urt", "oU"), (token.AccessToken, token.RefreshToken, token.OpenId));
    // ScopeIsUserInfo must be true for the scope snsapi_userinfo in the fake's reply.
    Assert.True(token.ScopeIsUserInfo());

    // Refresh gets the same fake reply, so the new access token is uat again.
    var refreshed = await client.OAuth2RefreshTokenAsync("wxa", "urt");
    sent = wechat.Last("/sns/oauth2/component/refresh_token").Query;
    Assert.Equal(("wxa", "refresh_token", "urt", "cat"), (sent["appid"], sent["grant_type"], sent["refresh_token"], sent["component_access_token"]));
    Assert.Equal("uat", refreshed.AccessToken);

    // User info is requested with the user token and openid as query values.
    var user = await client.GetUserInfoAsync(token.AccessToken, token.OpenId);
    sent = wechat.Last("/sns/userinfo").Query;
    Assert.Equal(("uat", "oU"), (sent["access_token"], sent["openid"]));
    Assert.Equal(("Ann", 2), (user.Nickname, user.Sex));

    // From here on every reply is 502, and GetUserInfoAsync must throw exactly Exception, since
    // ThrowsAsync does not accept a subclass.
    wechat.Status = HttpStatusCode.BadGateway;
    await Assert.ThrowsAsync<Exception>(() => client.GetUserInfoAsync("uat", "oU"));
  }
}
