// 示例：宿主程序的部分——配置、依赖注入、第三方平台的消息与事件接收 URL，以及每个调用一个端点
using net.syreRa.Clients.Wechat;
using net.syreRa.Clients.Wechat.Configurations;
using net.syreRa.Clients.Wechat.Models;
using net.syreRa.Helper;
using net.syreRa.WebApi.Helper;
using Microsoft.Extensions.Options;
using Tencent;
using static net.syreRa.Clients.Wechat.ThirdPartyPlatformsClient;

var builder = WebApplication.CreateBuilder(args);
builder.Services.Configure<WechatSettings>(builder.Configuration.GetSection("Wechat"));
builder.Services.AddHttpClient();
// Only a non-empty WechatApi value matches; when it is missing or empty no handler is added and
// calls keep their own hosts. ConfigureHttpClientDefaults adds the handler to every client the
// factory creates.
if (builder.Configuration["WechatApi"] is { Length: > 0 } wechatApi)
{
  // 把对微信服务器的调用改发到 WechatApi（本机的替身）
  builder.Services.ConfigureHttpClientDefaults(http => http.AddHttpMessageHandler(() => new WechatApiHandler(new Uri(wechatApi))));
}
// 客户端在调用之间保存 ticket 与刷新令牌，注册为单例
builder.Services.AddSingleton<ThirdPartyPlatformsClient>();
// Built once, so its WXBizMsgCrypt keeps the MiniProgram Token, key and AppId that it reads at
// first resolve.
builder.Services.AddSingleton<MiniProgramClient>();
var app = builder.Build();

// 授权事件接收 URL：校验签名后处理推送
app.MapPost("/wechat/component/event", async (HttpRequest request, ThirdPartyPlatformsClient client) =>
{
  // The signature check reads the body. Buffering makes the body seekable, so the reset below can
  // rewind it for AuthorizeEventAsync to read again.
  request.EnableBuffering();
  if (!await client.CheckMsgSignatureAsync(request))
  {
    return Results.BadRequest();
  }
  IOHelper.Reset(request.Body);
  await client.AuthorizeEventAsync(request);
  return Results.Text("success");
});
// Each visit asks for a fresh pre-auth code. The tests show that redirect_uri is placed, encoded,
// as one query value of the authorization URL.
app.MapGet("/wechat/component/authorize", async (string redirect_uri, ThirdPartyPlatformsClient client) =>
  Results.Redirect(client.GetAuthorizationUrl(redirect_uri, (await client.GetPreAuthCodeAsync()).pre_auth_code)));
app.MapGet("/wechat/component/authorized", (string auth_code, ThirdPartyPlatformsClient client) => client.GetAuthorizationInfoAsync(auth_code));
app.MapGet("/wechat/component/authorizer-token", (string appid, ThirdPartyPlatformsClient client) => client.GetAuthorizerTokenAsync(appid));

// A missing state becomes an empty string, and the scope here is always snsapi_userinfo.
app.MapGet("/wechat/oauth2/authorize", (string appid, string redirect_uri, string? state, ThirdPartyPlatformsClient client) =>
  Results.Redirect(client.GenerateOAuth2Url(appid, redirect_uri, OAuth2Scope.snsapi_userinfo, state ?? string.Empty)));
app.MapGet("/wechat/oauth2/callback", async (string appid, string code, ThirdPartyPlatformsClient client) =>
{
  var token = await client.GetOAuth2TokenByCodeAsync(appid, code);
  // User info is fetched only when the token's scope is userinfo; otherwise userinfo is null in
  // the JSON.
  return new { token, userinfo = token.ScopeIsUserInfo() ? await client.GetUserInfoAsync(token.AccessToken, token.OpenId) : null };
});
app.MapGet("/wechat/oauth2/refresh", (string appid, string refresh_token, ThirdPartyPlatformsClient client) => client.OAuth2RefreshTokenAsync(appid, refresh_token));

// 小程序消息推送（JSON）：校验签名后，用户消息转发到客服，其余回答 success
app.MapPost("/wechat/miniprogram/message", async (HttpRequest request, MiniProgramClient miniProgramClient, IOptions<WechatSettings> options) =>
{
  // 明文模式的签名：Token、timestamp、nonce 按字典序拼接后的 SHA-1（没有密文）
  var signature = string.Empty;
  WXBizMsgCrypt.GenerateSignature(options.Value.MiniProgram.Token, request.GetQueryValue("timestamp", string.Empty), request.GetQueryValue("nonce", string.Empty), string.Empty, ref signature);
  // This is a plain ordinal comparison. GenerateSignature emits lowercase hex, so an uppercase
  // signature is refused with 400, and so is no signature at all, because an empty string never
  // equals a hash.
  if (signature != request.GetQueryValue("signature", string.Empty))
  {
    return Results.BadRequest();
  }
  var json = await ReadBodyAsStringAsync(request);
  // Null comes back both for malformed JSON and for a body that is the literal null.
  if (JsonHelper.TryDeserialize<EventResult>(json) is not { } message)
  {
    return Results.BadRequest();
  }
  // The tests show that Get and TryGet parse Json itself, so the raw body must be kept on the
  // message.
  message.Json = json;
  return message.IsCustomerMsg ? Results.Json(message.CreateTransferCustomerServiceMsg().Encrypt(miniProgramClient)) : Results.Text("success");
});

app.Run();

/// <summary>
/// 把请求的协议、主机与端口换成 WechatApi 的
/// </summary>
class WechatApiHandler(Uri wechatApi) : DelegatingHandler
{
  protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
  {
    // Path and query stay the same; only scheme, host and port change, and any path in WechatApi
    // is dropped. For example, a call to /sns/userinfo?openid=o keeps that path and query and
    // takes WechatApi's scheme, host and port.
    request.RequestUri = new UriBuilder(request.RequestUri!) { Scheme = wechatApi.Scheme, Host = wechatApi.Host, Port = wechatApi.Port }.Uri;
    return base.SendAsync(request, cancellationToken);
  }
}
