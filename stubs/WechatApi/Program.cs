// 替身（stand-in）：微信开放平台的服务器（api.weixin.qq.com，以及 mp.weixin.qq.com、open.weixin.qq.com 的页面）在这里无法访问，
// 这是只在本机运行的简易替身：发放随机的 ticket、令牌与授权码，只认自己发放过的；用 stubs/Tencent/WXBizMsgCrypt.cs 按微信的方式加密推送；
// 授权页与网页授权页代替点击“同意”的公众号管理员与用户。不是微信的实现。
using System.Collections.Concurrent;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.WebUtilities;
using Tencent;

// Runs a local HTTP server whose endpoints share one in-memory table of issued values, keyed by
// kind and value, so each step accepts only what an earlier step issued. The pushed ticket buys a
// component token, which buys a pre-auth code, then an auth code, then authorizer tokens. The
// user's OAuth code then buys user tokens. Values stay in the table for the life of the process,
// except OAuth codes, which are removed on first use.
var app = WebApplication.CreateBuilder(args).Build();
var platform = app.Configuration.GetSection("Platform");
string appId = platform["AppId"]!, secret = platform["AppSecret"]!, token = platform["Token"]!, callbackUrl = app.Configuration["CallbackUrl"]!;
var crypt = new WXBizMsgCrypt(token, platform["EncodingAESKey"]!, appId);
var user = app.Configuration.GetSection("User").Get<User>()!;
var http = new HttpClient();

// 发放过的值："种类:值" → 它属于谁
var issued = new ConcurrentDictionary<string, string>();
// Issued tokens and codes never expire here, although expires_in is returned, unlike WeChat, where
// they stop working after that many seconds.
string Issue(string kind, string owner = "")
{
  var value = RandomNumberGenerator.GetHexString(32, true);
  issued[kind + ":" + value] = owner;
  return value;
}
bool Known(string kind, string? value, out string owner) => issued.TryGetValue(kind + ":" + value, out owner!);
bool KnownToken(string? component_access_token) => Known("component", component_access_token, out _);
long Now() => DateTimeOffset.UtcNow.ToUnixTimeSeconds();
IResult Error(int errcode, string errmsg) => Results.Json(new { errcode, errmsg });
IResult InvalidToken() => Error(40001, "invalid credential, access_token is invalid or not latest");

// 按微信的方式加密、签名并推送到 CallbackUrl，回答为 success 时为 true
async Task<bool> PushAsync(string xml)
{
  var encrypt = crypt.Encrypt(xml);
  var timestamp = Now().ToString();
  var nonce = Random.Shared.Next().ToString();
  var signature = string.Empty;
  WXBizMsgCrypt.GenerateSignature(token, timestamp, nonce, encrypt, ref signature);
  var url = QueryHelpers.AddQueryString(callbackUrl, new Dictionary<string, string?> { ["timestamp"] = timestamp, ["nonce"] = nonce, ["encrypt_type"] = "aes", ["msg_signature"] = signature });
  try
  {
    var response = await http.PostAsync(url, new StringContent($"<xml><AppId><![CDATA[{appId}]]></AppId><Encrypt><![CDATA[{encrypt}]]></Encrypt></xml>", Encoding.UTF8, "text/xml"));
    var answer = await response.Content.ReadAsStringAsync();
    app.Logger.LogInformation("推送到 {Url}：{Status} {Answer}", callbackUrl, (int)response.StatusCode, answer);
    return answer == "success";
  }
  catch (HttpRequestException e)
  {
    app.Logger.LogWarning("推送到 {Url} 失败：{Message}", callbackUrl, e.Message);
    return false;
  }
}

// 启动时及每 10 分钟推送新的 component_verify_ticket，未成功时每 5 秒重试
app.Lifetime.ApplicationStarted.Register(() => Task.Run(async () =>
{
  var stopping = app.Lifetime.ApplicationStopping;
  while (!stopping.IsCancellationRequested)
  {
    var xml = $"<xml><AppId>{appId}</AppId><CreateTime>{Now()}</CreateTime><InfoType>component_verify_ticket</InfoType><ComponentVerifyTicket>{Issue("ticket")}</ComponentVerifyTicket></xml>";
    while (!await PushAsync(xml))
    {
      await Task.Delay(TimeSpan.FromSeconds(5), stopping);
    }
    await Task.Delay(TimeSpan.FromMinutes(10), stopping);
  }
}));

app.MapPost("/cgi-bin/component/api_component_token", (JsonObject body) =>
  (string?)body["component_appid"] != appId || (string?)body["component_appsecret"] != secret ? Error(40125, "invalid appid or appsecret")
  : !Known("ticket", (string?)body["component_verify_ticket"], out _) ? Error(61006, "component ticket is invalid")
  : Results.Json(new { component_access_token = Issue("component"), expires_in = 7200 }));

app.MapPost("/cgi-bin/component/api_create_preauthcode", (string? component_access_token) =>
  !KnownToken(component_access_token) ? InvalidToken()
  : Results.Json(new { pre_auth_code = Issue("preauth"), expires_in = 1800 }));

// 授权页：代替扫码同意的公众号管理员，授予一个授权方 appid，推送 authorized 事件后跳回 redirect_uri
app.MapGet("/cgi-bin/componentloginpage", async (string? component_appid, string? pre_auth_code, string? redirect_uri) =>
{
  if (component_appid != appId || !Known("preauth", pre_auth_code, out _) || string.IsNullOrEmpty(redirect_uri))
  {
    return Error(61010, "invalid component_appid, pre_auth_code or redirect_uri");
  }
  var authorizer = "wx" + RandomNumberGenerator.GetHexString(16, true);
  issued["authorizer:" + authorizer] = authorizer;
  var code = Issue("auth", authorizer);
  await PushAsync($"<xml><AppId>{appId}</AppId><CreateTime>{Now()}</CreateTime><InfoType>authorized</InfoType><AuthorizerAppid>{authorizer}</AuthorizerAppid><AuthorizationCode>{code}</AuthorizationCode><AuthorizationCodeExpiredTime>{Now() + 3600}</AuthorizationCodeExpiredTime><PreAuthCode>{pre_auth_code}</PreAuthCode></xml>");
  return Results.Redirect(QueryHelpers.AddQueryString(redirect_uri, new Dictionary<string, string?> { ["auth_code"] = code, ["expires_in"] = "3600" }));
});

app.MapPost("/cgi-bin/component/api_query_auth", (string? component_access_token, JsonObject body) =>
  !KnownToken(component_access_token) ? InvalidToken()
  : !Known("auth", (string?)body["authorization_code"], out var authorizer) ? Error(61010, "invalid authorization_code")
  : Results.Json(new
  {
    authorization_info = new
    {
      authorizer_appid = authorizer,
      authorizer_access_token = Issue("authorizer_token"),
      expires_in = 7200,
      authorizer_refresh_token = Issue("refresh", authorizer),
      func_info = new[] { new { funcscope_category = new { id = 1 } } },
    }
  }));

app.MapPost("/cgi-bin/component/api_authorizer_token", (string? component_access_token, JsonObject body) =>
  !KnownToken(component_access_token) ? InvalidToken()
  : !Known("refresh", (string?)body["authorizer_refresh_token"], out var authorizer) || authorizer != (string?)body["authorizer_appid"] ? Error(61023, "invalid authorizer_refresh_token")
  : Results.Json(new { authorizer_access_token = Issue("authorizer_token"), expires_in = 7200, authorizer_refresh_token = (string?)body["authorizer_refresh_token"] }));

// 网页授权页：代替点击同意的用户，带 code 与 state 跳回 redirect_uri
app.MapGet("/connect/oauth2/authorize", (string? appid, string? redirect_uri, string? scope, string? state, string? component_appid) =>
  component_appid != appId || !Known("authorizer", appid, out _) || string.IsNullOrEmpty(redirect_uri) || scope is not ("snsapi_base" or "snsapi_userinfo")
    ? Error(10003, "invalid appid, redirect_uri or scope")
    : Results.Redirect(QueryHelpers.AddQueryString(redirect_uri, new Dictionary<string, string?> { ["code"] = Issue("code", appid + " " + scope), ["state"] = state })));

// 用户的令牌，grant 为 "appid scope"
IResult UserToken(string grant)
{
  var scope = grant.Split(' ')[1];
  return Results.Json(new { access_token = Issue("user_token", scope), expires_in = 7200, refresh_token = Issue("user_refresh", grant), openid = user.openid, scope });
}

app.MapGet("/sns/oauth2/component/access_token", (string? appid, string? code, string? component_appid, string? component_access_token) =>
  component_appid != appId || !KnownToken(component_access_token) ? InvalidToken()
  : !issued.TryRemove("code:" + code, out var grant) || !grant.StartsWith(appid + " ") ? Error(40029, "invalid code")
  : UserToken(grant));

app.MapGet("/sns/oauth2/component/refresh_token", (string? appid, string? refresh_token, string? component_appid, string? component_access_token) =>
  component_appid != appId || !KnownToken(component_access_token) ? InvalidToken()
  : !Known("user_refresh", refresh_token, out var grant) || !grant.StartsWith(appid + " ") ? Error(40030, "invalid refresh_token")
  : UserToken(grant));

app.MapGet("/sns/userinfo", (string? access_token, string? openid) =>
  !Known("user_token", access_token, out var scope) || openid != user.openid ? InvalidToken()
  : scope != "snsapi_userinfo" ? Error(48001, "api unauthorized")
  : Results.Json(user));

app.Run();

/// <summary>
/// 替身登录的那一位用户
/// </summary>
record User(string openid, string nickname, int sex, string province, string city, string country, string headimgurl, string[] privilege);
