/*
 * Checks the Wechat models against fixed inputs. Pushes are parsed from XML and from JSON into
 * event subtypes, mini program messages are read through EventResult, and the transfer reply is
 * encrypted and then decrypted back. It also covers WXBizMsgCrypt's return codes on a known sample
 * and on altered input, the pay URL builder, and the JSON names of several response and request
 * types. Each test builds its own objects, so the tests share no state.
 */
using System.Text.Json;
using Microsoft.Extensions.Options;
using net.syreRa.Clients.Wechat.Configurations;
using net.syreRa.Clients.Wechat.Models;
using net.syreRa.Clients.Wechat.Models.Request;
using net.syreRa.Clients.Wechat.Models.Response;
using Tencent;
using Xunit;

namespace net.syreRa.Clients.Wechat.Tests;

public class ModelTests
{
  [Fact]
  public void TicketPushParsesFromXmlAndJson()
  {
    // CDATA sections must come out as their bare text, equal to the plain JSON value.
    const string xml = "<xml><AppId><![CDATA[wxc]]></AppId><CreateTime>1413192605</CreateTime><InfoType><![CDATA[component_verify_ticket]]></InfoType><ComponentVerifyTicket><![CDATA[ticket@@@x]]></ComponentVerifyTicket></xml>";
    Assert.True(EventBasic.TryParseFromXml(xml, out var fromXml));
    Assert.Equal("ticket@@@x", Assert.IsType<ComponentVerifyTicketEvent>(fromXml).ComponentVerifyTicket);

    const string json = """{"AppId":"wxc","CreateTime":1413192605,"InfoType":"component_verify_ticket","ComponentVerifyTicket":"ticket@@@x"}""";
    Assert.True(EventBasic.TryParseFromJson(json, out var fromJson));
    Assert.Equal("ticket@@@x", Assert.IsType<ComponentVerifyTicketEvent>(fromJson).ComponentVerifyTicket);
  }

  /// <summary>
  /// The three authorize InfoType strings map to their enum members and all parse as
  /// AuthorizeEvent. The JSON form lacks CreateTime and AuthorizationCode and must still parse.
  /// </summary>
  [Theory]
  [InlineData("authorized", EventBasic.InfoTypeEnum.Authorized)]
  [InlineData("updateauthorized", EventBasic.InfoTypeEnum.UpdateAuthorized)]
  [InlineData("unauthorized", EventBasic.InfoTypeEnum.Unauthorized)]
  public void AuthorizePushesParseAsAuthorizeEvent(string infoType, EventBasic.InfoTypeEnum expected)
  {
    var xml = $"<xml><AppId>wxc</AppId><CreateTime>1</CreateTime><InfoType>{infoType}</InfoType><AuthorizerAppid>wxa</AuthorizerAppid><AuthorizationCode>code</AuthorizationCode></xml>";
    Assert.True(EventBasic.TryParseFromXml(xml, out var fromXml));
    var authorize = Assert.IsType<AuthorizeEvent>(fromXml);
    Assert.Equal((expected, "wxa", "code"), (authorize.InfoType, authorize.AuthorizerAppid, authorize.AuthorizationCode));

    var json = $$"""{"AppId":"wxc","InfoType":"{{infoType}}","AuthorizerAppid":"wxa"}""";
    Assert.True(EventBasic.TryParseFromJson(json, out var fromJson));
    Assert.Equal(expected, Assert.IsType<AuthorizeEvent>(fromJson).InfoType);
  }

  /// <summary>
  /// The refused cases are an InfoType other than the ticket and authorize ones, an unknown one,
  /// and text that is neither XML nor JSON. Both parsers must return false in each case rather than
  /// throw.
  /// </summary>
  [Theory]
  [InlineData("<xml><AppId>wxc</AppId><InfoType>notify_third_fasteregister</InfoType></xml>", """{"AppId":"wxc","InfoType":"notify_third_fasteregister"}""")]
  [InlineData("<xml><AppId>wxc</AppId><InfoType>none</InfoType></xml>", """{"AppId":"wxc","InfoType":"none"}""")]
  [InlineData("not xml", "not json")]
  public void UnknownPushIsRefused(string xml, string json)
  {
    Assert.False(EventBasic.TryParseFromXml(xml, out _));
    Assert.False(EventBasic.TryParseFromJson(json, out _));
  }

  [Fact]
  public void EventResultReadsMessagesAndEvents()
  {
    const string text = """{"ToUserName":"gh_1","FromUserName":"oUser","CreateTime":1482048670,"MsgType":"text","Content":"hi","MsgId":1234567890123456}""";
    var message = JsonSerializer.Deserialize<EventResult>(text)!;
    // Json is set by hand after deserializing, and Get reads the typed message from it.
    message.Json = text;
    // A text MsgType counts as a customer message and not as an event.
    Assert.True(message.IsCustomerMsg);
    Assert.False(message.IsEvent);
    Assert.Equal("hi", message.Get<CustomerTextMessage>()!.Content);

    // An event with a List, where SubscribeStatusString accept must read as IsAccept.
    const string popup = """{"ToUserName":"gh_1","FromUserName":"oUser","CreateTime":1,"MsgType":"event","Event":"subscribe_msg_popup_event","List":[{"TemplateId":"t1","SubscribeStatusString":"accept","PopupScene":"user_click"}]}""";
    var evt = JsonSerializer.Deserialize<EventResult>(popup)!;
    evt.Json = popup;
    Assert.True(evt.IsEvent);
    Assert.False(evt.IsCustomerMsg);
    Assert.True(evt.TryGet<SubscribeMsgPopupEvent>(out var data));
    Assert.True(Assert.Single(data.List).IsAccept);

    // With Json broken, TryGet returns false instead of throwing, even though the fields already
    // read are intact.
    evt.Json = "{";
    Assert.False(evt.TryGet<SubscribeMsgPopupEvent>(out _));
  }

  [Fact]
  public void TransferMessageEncryptsForTheMiniProgram()
  {
    // The same vector token, key and AppId are used on both sides, so the test crypt can open what
    // MiniProgramClient sealed.
    var settings = new WechatSettings { MiniProgram = { AppId = WechatVector.AppId, Token = WechatVector.Token, EncodingAESKey = WechatVector.EncodingAESKey } };
    var message = new EventResult { ToUserName = "gh_1", FromUserName = "oUser", CreateTime = 1482048670, MsgType = "text" };

    var data = message.CreateTransferCustomerServiceMsg().Encrypt(new MiniProgramClient(Options.Create(settings)));

    var plain = string.Empty;
    var crypt = new WXBizMsgCrypt(WechatVector.Token, WechatVector.EncodingAESKey, WechatVector.AppId);
    // DecryptMsg reads Encrypt from XML, so the result is wrapped in a minimal document. A return
    // of 0 means the signature, padding and AppId all checked out.
    Assert.Equal(0, crypt.DecryptMsg(data.MsgSignature, data.TimeStamp, data.Nonce, $"<xml><Encrypt>{data.Encrypt}</Encrypt></xml>", ref plain));
    // The reply swaps ToUserName and FromUserName, keeps CreateTime, and has MsgType
    // transfer_customer_service with no other fields.
    Assert.Equal("""{"ToUserName":"oUser","FromUserName":"gh_1","CreateTime":1482048670,"MsgType":"transfer_customer_service"}""", plain);
  }

  [Fact]
  public void CryptDecryptsTheKnownMessageAndRefusesAltered()
  {
    var crypt = new WXBizMsgCrypt(WechatVector.Token, WechatVector.EncodingAESKey, WechatVector.AppId);
    var msg = string.Empty;
    // A fixed sample with its signature, timestamp, nonce and plaintext; 0 and the exact plaintext
    // are expected.
    Assert.Equal(0, crypt.DecryptMsg(WechatVector.MsgSignature, WechatVector.Timestamp, WechatVector.Nonce, WechatVector.Body, ref msg));
    Assert.Equal(WechatVector.Plain, msg);

    // Each altered input maps to its own code: a changed first signature character gives -40001,
    // unfinished XML gives -40002, another AppId gives -40005, and a different 43-character key
    // gives -40007.
    Assert.Equal(-40001, crypt.DecryptMsg("0" + WechatVector.MsgSignature[1..], WechatVector.Timestamp, WechatVector.Nonce, WechatVector.Body, ref msg));
    Assert.Equal(-40002, crypt.DecryptMsg(WechatVector.MsgSignature, WechatVector.Timestamp, WechatVector.Nonce, "<xml>", ref msg));
    // Key and signature are right, so decryption succeeds and only the trailing AppId differs.
    var other = new WXBizMsgCrypt(WechatVector.Token, WechatVector.EncodingAESKey, "wx0000000000000000");
    Assert.Equal(-40005, other.DecryptMsg(WechatVector.MsgSignature, WechatVector.Timestamp, WechatVector.Nonce, WechatVector.Body, ref msg));
    // The key is well-formed Base64 but different, so decryption yields bytes whose padding or
    // length fail the checks.
    var wrongKey = new WXBizMsgCrypt(WechatVector.Token, "abcdefghijklmnopqrstuvwxyz0123456789ABCDEFG", WechatVector.AppId);
    Assert.Equal(-40007, wrongKey.DecryptMsg(WechatVector.MsgSignature, WechatVector.Timestamp, WechatVector.Nonce, WechatVector.Body, ref msg));
  }

  [Fact]
  public void PayRequestBuildsUrl()
  {
    var request = new PayRequestV3
    {
      Api = "/v3/pay/transactions/out-trade-no/{out_trade_no}",
      Method = PayRequestV3.HttpMethod.GET,
      Route = [new("out_trade_no", "T1001")],
      Query = [new("mchid", "1900 0001"), new("authorized_data", "a=b")],
    };
    // The route value replaces {out_trade_no}, and query values are percent-encoded, with a space
    // as %20 and = as %3D.
    Assert.Equal("/v3/pay/transactions/out-trade-no/T1001?mchid=1900%200001&authorized_data=a%3Db", request.BuildUrl());
    // With a base Uri, the same path and query are appended to it.
    Assert.Equal("https://api.mch.weixin.qq.com/v3/pay/transactions/out-trade-no/T1001?mchid=1900%200001&authorized_data=a%3Db", request.BuildUrl(new Uri("https://api.mch.weixin.qq.com")));
    // With isTest the expected string differs only in the separator after authorized_data, which
    // comes out as %3D.
    Assert.Equal("/v3/pay/transactions/out-trade-no/T1001?mchid=1900%200001&authorized_data%3Da%3Db", request.BuildUrl(isTest: true));
  }

  [Fact]
  public void ModelsReadWechatJson()
  {
    // Snake-case names map to nested properties, so the corners left_top and right_bottom become
    // LeftTop and RightBottom.
    var scan = JsonSerializer.Deserialize<ScanQRCodeResponse>("""{"errcode":0,"code_results":[{"type_name":"QR_CODE","data":"http://x","pos":{"left_top":{"x":57,"y":62},"right_top":{"x":103,"y":62},"right_bottom":{"x":103,"y":108},"left_bottom":{"x":57,"y":108}}}],"img_size":{"w":160,"h":160}}""")!;
    var pos = Assert.Single(scan.CodeResults).Pos;
    Assert.Equal((57, 62, 103, 108), (pos.LeftTop.X, pos.LeftTop.Y, pos.RightBottom.X, pos.RightBottom.Y));

    // The contact inside shipping_list maps through the consignor_contact and receiver_contact
    // names on ContactDto.
    var order = JsonSerializer.Deserialize<GetOrderResult>("""{"errcode":0,"order":{"transaction_id":"42","merchant_id":"m","merchant_trade_no":"T1","description":"d","paid_amount":100,"openid":"o","trade_create_time":1,"pay_time":2,"order_state":2,"in_complaint":false,"shipping":{"delivery_mode":1,"logistics_type":1,"finish_shipping":true,"shipping_list":[{"tracking_no":"SF1","express_company":"SF","contact":{"consignor_contact":"189****1234","receiver_contact":"139****4321"}}]}}}""")!;
    var contact = Assert.Single(order.order.shipping.shipping_list).contact;
    Assert.Equal(("189****1234", "139****4321"), (contact.ConsignorContact, contact.ReceiverContact));

    // IsPass must be true for suggest pass, false for risky, and false when errcode is nonzero and
    // no result is present.
    Assert.True(JsonSerializer.Deserialize<MsgSecCheckResponse>("""{"errcode":0,"result":{"suggest":"pass","label":100}}""")!.IsPass);
    Assert.False(JsonSerializer.Deserialize<MsgSecCheckResponse>("""{"errcode":0,"result":{"suggest":"risky","label":20001}}""")!.IsPass);
    Assert.False(JsonSerializer.Deserialize<MsgSecCheckResponse>("""{"errcode":87014,"errmsg":"risky content"}""")!.IsPass);

    // Enums serialize as numbers (Audio 1, SocialLog 3), and version 2 appears although the call
    // passes no version.
    var media = JsonSerializer.Serialize(new MediaCheckRequest("o", "http://x/a.mp3", MediaType.Audio, SceneType.SocialLog));
    Assert.Equal("""{"openid":"o","media_url":"http://x/a.mp3","media_type":1,"scene":3,"version":2}""", media);
  }
}
