/*
 * Handles the WeChat third-party platform flow. Pushed messages are checked and decrypted with the
 * WXBizMsgCrypt instance. The latest component_verify_ticket and each authorizer's refresh token
 * are kept in this instance's memory. Pushes enter through AuthorizeEventAsync, which decrypts
 * with CheckAndDecodeMsgAsync, parses with EventBasic.TryParseFromXml, and then either stores the
 * ticket or turns an authorization code into a stored refresh token. Each method that needs
 * component_access_token first calls GetApiComponentTokenAsync, which posts the stored ticket, so
 * until a ticket push has been handled here that request carries a null ticket.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Json;
using System.Text;
using System.Threading.Tasks;
using System.Web;
using Tencent;
using net.syreRa.Clients.Wechat.Configurations;
using net.syreRa.Clients.Wechat.Helper;
using net.syreRa.Clients.Wechat.Models;
using net.syreRa.Helper;
using net.syreRa.WebApi.Helper;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

namespace net.syreRa.Clients.Wechat;

/// <summary>
/// 第三方平台扩展
/// </summary>
public class ThirdPartyPlatformsClient
{
  /// <summary>
  /// Read once in the constructor from the ThirdPartyPlatforms section; it supplies AppId,
  /// AppSecret, Token and EncodingAESKey.
  /// </summary>
  private readonly ThirdPartyPlatformsSettings settings;
  private readonly WXBizMsgCrypt WXBizMsgCrypt;
  /// <summary>
  /// Evaluated from settings on every access, so each request sends the configured platform appid.
  /// </summary>
  private string ComponentAppId => settings.AppId;
  private string ComponentAppSecret => settings.AppSecret;
  /// <summary>
  /// Created once per client instance and reused by every outgoing request below.
  /// </summary>
  private readonly HttpClient client;
  /// <summary>
  /// 最近推送的 component_verify_ticket
  /// </summary>
  private string? componentVerifyTicket;
  /// <summary>
  /// 授权方 appid 与其刷新令牌
  /// </summary>
  private readonly ConcurrentDictionary<string, string> authorizerRefreshTokens = new();
  public ThirdPartyPlatformsClient(IHttpClientFactory httpClientFactory
    , IOptions<WechatSettings> options
    , ILogger<MiniProgramClient> logger
    )
  {
    settings = options.Value.ThirdPartyPlatforms;
    // Built from token, AES key and platform appid in that order; CheckMsgSignatureAsync reuses
    // its Token, and CheckAndDecodeMsgAsync relies on it to verify and decrypt.
    WXBizMsgCrypt = new WXBizMsgCrypt(settings.Token, settings.EncodingAESKey, settings.AppId);
    client = httpClientFactory.CreateClient();
  }
  /// <summary>
  /// 校验签名内容
  /// 
  /// https://developers.weixin.qq.com/miniprogram/dev/framework/server-ability/message-push.html#%E6%8E%A5%E5%8F%A3%E5%AE%87%E5%8F%91%E7%A5%A8%E6%8D%AE
  /// </summary>
  /// <returns></returns>
  public async Task<bool> CheckMsgSignatureAsync(HttpRequest request)
  {
    // success 成功；-40006 签名错误；-40007 密文结构错误 
    var body = await ReadBodyAsStringAsync(request);
    // An empty or whitespace body fails before any XML parsing is tried.
    if (string.IsNullOrWhiteSpace(body))
    {
      return false;
    }
    // Pulls the Encrypt element out of the XML body; any nonzero code is reported only as false,
    // not as the code itself.
    var (code, encrypt) = WXBizMsgCrypt.GetEncryptFromXmlBody(body);
    if (code != 0)
    {
      return false;
    }
    // A missing query value takes part as an empty string rather than failing here.
    var timestamp = request.GetQueryValue("timestamp", string.Empty);
    var nonce = request.GetQueryValue("nonce", string.Empty);
    var msg_signature = request.GetQueryValue("msg_signature", string.Empty);
    // Recomputes the signature from token, timestamp, nonce and ciphertext, then compares it with
    // the msg_signature query value.
    var signature = GenerateMsgSignature(WXBizMsgCrypt.Token, encrypt, timestamp, nonce);
    // string.Equals(string) is ordinal and case-sensitive, so a signature differing only in letter
    // case fails.
    return msg_signature.Equals(signature);
  }
  /// <summary>
  /// 检查签名&解码信息
  /// </summary>
  /// <param name="request"></param>
  /// <returns></returns>
  public async Task<(int code, string msg)> CheckAndDecodeMsgAsync(HttpRequest request)
  {
    // The request body is read to its end. Calling this after CheckMsgSignatureAsync on the same
    // request only sees the body again if the stream can be rewound.
    var body = await ReadBodyAsStringAsync(request);
    if (string.IsNullOrWhiteSpace(body))
    {
      return (-1, string.Empty);
    }
    var decryptMsg = string.Empty;
    var timestamp = request.GetQueryValue("timestamp", string.Empty);
    var nonce = request.GetQueryValue("nonce", string.Empty);
    var msg_signature = request.GetQueryValue("msg_signature", string.Empty);
    // Verifies the signature and decrypts in one step; the plaintext comes back through the ref
    // argument.
    var r = WXBizMsgCrypt.DecryptMsg(msg_signature, timestamp, nonce, body, ref decryptMsg);
    // A nonzero library code passes through unchanged (for example -40006). Zero with blank
    // plaintext becomes -1. Only zero with text yields (0, plaintext).
    return (r != 0
      ? r
      : string.IsNullOrWhiteSpace(decryptMsg)
        ? -1
        : 0, decryptMsg);
  }
  /// <summary>
  /// 生成签名信息
  /// </summary>
  /// <param name="token"></param>
  /// <param name="encrypt"></param>
  /// <param name="timestamp"></param>
  /// <param name="nonce"></param>
  /// <returns></returns>
  private static string GenerateMsgSignature(string token, string encrypt, string timestamp, string nonce)
  {
    string signature = string.Empty;
    // Inside this static method the name WXBizMsgCrypt binds to the type's static
    // GenerateSignature, not to the instance field.
    WXBizMsgCrypt.GenerateSignature(token, timestamp, nonce, encrypt, ref signature);
    return signature;
  }
  /// <summary>
  /// 读取请求体
  /// </summary>
  /// <param name="request"></param>
  /// <returns></returns>
  public static async Task<string> ReadBodyAsStringAsync(HttpRequest request)
  {
    // The whole body is buffered in memory before decoding.
    using var ms = new MemoryStream();
    await request.Body.CopyToAsync(ms);
    // Zero length returns an empty string, which both callers treat as failure.
    if (ms.Length <= 0)
    {
      return string.Empty;
    }
    IOHelper.Reset(ms);
    // ToArray copies the full buffer, which is decoded as UTF-8.
    return Encoding.UTF8.GetString(ms.ToArray());
  }
  /// <summary>
  /// 处理 推送授权通知事件
  /// </summary>
  /// <param name="request"></param>
  /// <returns></returns>
  public async Task AuthorizeEventAsync(HttpRequest request)
  {
    // 授权相关通知
    var (code, msg) = await CheckAndDecodeMsgAsync(request);
    // Any nonzero code, including a signature failure, drops the push silently.
    if (code != 0)
    { return; }
    // The parser returns the derived event type chosen by InfoType; unknown types return false and
    // are ignored.
    if (!EventBasic.TryParseFromXml(msg, out var eventData)) { return; }
    if (eventData is AuthorizeEvent authorizeEvent)
    {
      // 授权成功、更新授权、取消授权通知
      if (authorizeEvent.InfoType == EventBasic.InfoTypeEnum.Unauthorized)
      {
        // Cancelling authorization removes the stored refresh token, so a later
        // GetAuthorizerTokenAsync for that appid sends an empty refresh token.
        authorizerRefreshTokens.TryRemove(authorizeEvent.AuthorizerAppid, out _);
        return;
      }
      // Authorized and UpdateAuthorized exchange the code for full info, which makes two HTTP
      // calls (component token, then api_query_auth). A missing code is sent as an empty string.
      var info = (await GetAuthorizationInfoAsync(authorizeEvent.AuthorizationCode ?? string.Empty)).authorization_info;
      // Keyed by the appid in the response rather than the event, and it overwrites any earlier
      // token.
      authorizerRefreshTokens[info.authorizer_appid] = info.authorizer_refresh_token;
    }
    else if (eventData is ComponentVerifyTicketEvent ticketEvent)
    {
      // 定时推送的 component_verify_ticket
      componentVerifyTicket = ticketEvent.ComponentVerifyTicket;
    }
  }
  /// <summary>
  /// 获取（刷新）代公众平台调用 component_access_token
  /// 
  /// 使用授权码换取公众号或小程序的接口调用凭据和授权信息 - 第三方平台技术方案 - 微信开放文档
  /// https://developers.weixin.qq.com/doc/oplatform/Third-party_Platforms/2.0/api/Before_Develop/Authorized_Interface_Calling_UnionId.html
  /// </summary>
  /// <returns></returns>
  /// <exception cref="Exception"></exception>
  public async Task<ComponentAccessToken> GetApiComponentTokenAsync()
  {
    // Posts appid, secret and the latest ticket. Nothing is cached, so every caller gets a newly
    // requested token.
    var response = await client.PostAsync("https://api.weixin.qq.com/cgi-bin/component/api_component_token", JsonContent.Create(new
    {
      component_appid = ComponentAppId,
      component_appsecret = ComponentAppSecret,
      component_verify_ticket = componentVerifyTicket,
    }));
    // A non-2xx status throws HttpRequestException.
    response.EnsureSuccessStatusCode();
    // component_access_token is a required member, so a JSON error body without it makes
    // deserialization throw.
    return await response.Content.ReadFromJsonAsync<ComponentAccessToken>();
  }
  /// <summary>
  /// 使用方法一发起授权时，要求授权方必须是已微信认证的企业帐号，
  /// 使用方法二发起授权时，被授权的公众号类型和认证状态不受限制。
  /// 
  /// 预授权码 https://developers.weixin.qq.com/doc/oplatform/Third-party_Platforms/2.0/api/ThirdParty/token/pre_auth_code.html
  /// </summary>
  /// <returns></returns>
  public async Task<PreAuthCode> GetPreAuthCodeAsync()
  {
    // The pre-auth code request needs a component token, obtained first and passed as a query
    // parameter.
    var url = new Uri("https://api.weixin.qq.com/cgi-bin/component/api_create_preauthcode").SetQuery("component_access_token", (await GetApiComponentTokenAsync()).component_access_token);
    var response = await client.PostAsJsonAsync(url, new
    {
      component_appid = ComponentAppId
    }
    );
    response.EnsureSuccessStatusCode();
    return await response.Content.ReadFromJsonAsync<PreAuthCode>();
  }
  /// <summary>
  /// 处理 APP 管理授权
  /// </summary>
  public string GetAuthorizationUrl(string redirect_uri, string pre_auth_code)
  {
    // Part of the authorization flow: a code from GetPreAuthCodeAsync goes into this login URL,
    // and once the account authorizes, the resulting push is handled by AuthorizeEventAsync.
    var url = new Uri("https://mp.weixin.qq.com/cgi-bin/componentloginpage")
      .SetQuery("component_appid", ComponentAppId)
      .SetQuery("pre_auth_code", pre_auth_code)
      .SetQuery("redirect_uri", redirect_uri)
      .SetQuery("auth_type", "1"); // 要授权的帐号类型 1 则商家扫码后，手机端仅展示公众号、2 表示仅展示小程序，3 表示公众号和小程序都展示。
    return url.ToString();
  }
  /// <summary>
  /// 获取授权信息
  /// 
  /// 使用授权码换取公众号或小程序的接口调用凭据和授权信息 - 第三方平台技术方案 - 微信开放文档
  /// https://developers.weixin.qq.com/doc/oplatform/Third-party_Platforms/2.0/api/Before_Develop/Authorized_Interface_Calling_UnionId.html
  /// </summary>
  public async Task<AuthorizationInfo> GetAuthorizationInfoAsync(string authorization_code)
  {
    // A new component token is requested on every call.
    var component_access_token = (await GetApiComponentTokenAsync()).component_access_token;
    var url = new Uri("https://api.weixin.qq.com/cgi-bin/component/api_query_auth")
      .SetQuery("component_access_token", component_access_token);
    var response = await client.PostAsJsonAsync(url, new
    {
      component_appid = ComponentAppId,
      authorization_code, // 页面授权时携带 auth_code=xxx 
    });
    response.EnsureSuccessStatusCode();
    // Required members of AuthorizationInfo make a response without authorization_info fail during
    // deserialization.
    return await response.Content.ReadFromJsonAsync<AuthorizationInfo>();
  }
  /// <summary>
  /// 获取（刷新）授权公众号/小程序的接口调用凭据（令牌）
  /// </summary>
  /// <param name="appId">授权公众号/小程序的 appid</param>
  /// <returns></returns>
  public async Task<AuthorizerToken> GetAuthorizerTokenAsync(string appId)
  {
    var component_access_token = (await GetApiComponentTokenAsync()).component_access_token;
    var url = new Uri("https://api.weixin.qq.com/cgi-bin/component/api_authorizer_token")
      .SetQuery("component_access_token", component_access_token);
    var response = await client.PostAsJsonAsync(url, new
    {
      component_appid = ComponentAppId,
      authorizer_appid = appId,
      authorizer_refresh_token = authorizerRefreshTokens.GetValueOrDefault(appId, ""), //授权方的刷新令牌，刷新令牌主要用于公众号第三方平台获取和刷新已授权用户的 access_token，只会在授权时刻提供，请妥善保存。 一旦丢失，只能让用户重新授权，才能再次拿到新的刷新令牌
    });
    response.EnsureSuccessStatusCode();
    var result = await response.Content.ReadFromJsonAsync<AuthorizerToken>();
    // The refresh token returned by the server replaces the stored one, so the next refresh for
    // this appid uses it.
    authorizerRefreshTokens[appId] = result!.authorizer_refresh_token;
    return result;
  }
  /// <summary>
  /// 生成调用授权方公众号页面的授权链接
  /// </summary>
  /// <param name="componentAppId">第三方平台方 appid</param>
  /// <param name="appId">授权公众号 appid</param>
  /// <param name="redirectUri">跳转 URI</param>
  /// <param name="scope">公众号授权给开发者的权限集列表，目前有两个选项scope取值，分别为snsapi_base和snsapi_userinfo。</param>
  /// <param name="state">重定向后会带上 state 参数，开发者可以填写 a-zA-Z0-9 的参数值，最多128字节</param>
  /// <returns></returns>
  public static string GenerateOAuth2Url(string componentAppId, string appId, string redirectUri, OAuth2Scope scope, string state)
  {
    // Only redirectUri is URL-encoded. Scope prints its enum name, so OAuth2Scope.snsapi_userinfo
    // becomes scope=snsapi_userinfo. The #wechat_redirect fragment is appended last.
    return $"https://open.weixin.qq.com/connect/oauth2/authorize?appid={appId}&redirect_uri={HttpUtility.UrlEncode(redirectUri)}&response_type=code&scope={scope}&state={state}&component_appid={componentAppId}#wechat_redirect";
  }
  /// <summary>
  /// 生成调用授权方公众号页面的授权链接
  /// </summary>
  /// <param name="appId">授权公众号 appid</param>
  /// <param name="redirectUri">跳转 URI</param>
  /// <param name="scope">公众号授权给开发者的权限集列表，目前有两个选项scope取值，分别为snsapi_base和snsapi_userinfo。</param>
  /// <param name="state">重定向后会带上 state 参数，开发者可以填写 a-zA-Z0-9 的参数值，最多128字节</param>
  /// <returns></returns>
  public string GenerateOAuth2Url(string appId, string redirectUri, OAuth2Scope scope, string state)
    => GenerateOAuth2Url(ComponentAppId, appId, redirectUri, scope, state);
  /// <summary>
  /// 通过 code 换取 access_token
  /// </summary>
  /// <param name="appId">授权公众号 appid</param>
  /// <param name="code">调用授权方公众号页面的授权链接成功回跳时 URI 携带 code 参数</param>
  /// <returns></returns>
  /// <exception cref="Exception"></exception>
  public async Task<OAuth2AccessToken> GetOAuth2TokenByCodeAsync(string appId, string code)
  {
    var component_access_token = (await GetApiComponentTokenAsync()).component_access_token;
    // The values are inserted into the query string without escaping, alongside the platform appid
    // and a fresh component token.
    var url = $"https://api.weixin.qq.com/sns/oauth2/component/access_token?appid={appId}&code={code}&grant_type=authorization_code&component_appid={ComponentAppId}&component_access_token={component_access_token}";
    var response = await client.GetAsync(url);
    if (!response.IsSuccessStatusCode)
    {
      // A non-2xx status throws with the reason phrase, or the fallback text when there is none.
      throw new Exception(response.ReasonPhrase ?? "未知错误");
    }
    // A JSON null body becomes an exception; missing required members throw during
    // deserialization.
    return await response.Content.ReadFromJsonAsync<OAuth2AccessToken>() ?? throw new Exception("未知错误");
  }
  /// <summary>
  /// 刷新 access_token
  /// </summary>
  /// <param name="appId">授权公众号 appid</param>
  /// <param name="refreshToken">调用 <see cref="GetOAuth2TokenByCodeAsync"/>接口获取用户授权AccessToken时返回的 refresh_token 参数</param>
  /// <returns></returns>
  /// <exception cref="Exception"></exception>
  public async Task<OAuth2RefreshAccessToken> OAuth2RefreshTokenAsync(string appId, string refreshToken)
  {
    var component_access_token = (await GetApiComponentTokenAsync()).component_access_token;
    // Uses the same query layout as the code exchange, with grant_type=refresh_token and the
    // caller's refresh token in place of the code.
    var url = $"https://api.weixin.qq.com/sns/oauth2/component/refresh_token?appid={appId}&grant_type=refresh_token&component_appid={ComponentAppId}&component_access_token={component_access_token}&refresh_token={refreshToken}";
    var response = await client.GetAsync(url);
    if (!response.IsSuccessStatusCode)
    {
      throw new Exception(response.ReasonPhrase ?? "未知错误");
    }
    return await response.Content.ReadFromJsonAsync<OAuth2RefreshAccessToken>() ?? throw new Exception("未知错误");
  }

  /// <summary>
  /// 拉取用户信息(需scope为 snsapi_userinfo)
  /// </summary>
  /// <param name="accessToken">接口调用凭证。<see cref="GetOAuth2TokenByCodeAsync(string, string)"/> <see cref="OAuth2RefreshTokenAsync(string, string)"/>在返回的 <see cref="OAuth2AccessToken"/> 的 AccessToken 属性</param>
  /// <param name="openId">用户的唯一标识</param>
  /// <returns></returns>
  /// <exception cref="Exception"></exception>
  public async Task<SnsapiUserinfo> GetUserInfoAsync(string accessToken, string openId)
  {
    // Needs no component token; the user access token and openid are enough, and lang is fixed to
    // zh_CN.
    var url = $"https://api.weixin.qq.com/sns/userinfo?access_token={accessToken}&openid={openId}&lang=zh_CN";
    var response = await client.GetAsync(url);
    if (!response.IsSuccessStatusCode)
    {
      throw new Exception(response.ReasonPhrase ?? "未知错误");
    }
    return await response.Content.ReadFromJsonAsync<SnsapiUserinfo>() ?? throw new Exception("未知错误");
  }

  /// <summary>
  /// 授权
  /// </summary>
  public enum OAuth2Scope
  {
    /// <summary>
    /// 获取用户基础信息（静默授权）
    /// </summary>
    snsapi_base = 0,
    /// <summary>
    /// 获取用户详细信息（需用户手动确认）
    /// </summary>
    snsapi_userinfo = 1,
  }
}
