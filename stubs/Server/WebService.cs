// Stands in for the game's web servers (mb.game.example / mbtest.game.example): do_prop.aspx?action=...
// and the activities page center.aspx, answered from ServerState.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Web;

namespace Server
{
    public class WebService
    {
        private const string TAG = "WebService-> ";
        private const string c_sShareDesKey = "<DESKEY>";      // WebInterface.DES_KEY
        private const string c_sActivityDesKey = "YOUR_KEY";   // UIPanelActivity.GetKeysData
        private const int c_nOK = 10000;

        private readonly ServerState m_State;
        private readonly HttpListener m_Listener = new HttpListener();
        private readonly Dictionary<string, Func<NameValueCollection, object>> m_dtyActions;

        public WebService(ServerState state)
        {
            m_State = state;
            m_dtyActions = new Dictionary<string, Func<NameValueCollection, object>>(StringComparer.OrdinalIgnoreCase)
            {
                { "login", Login },
                { "wxloginex", WXLogin },
                { "Registerpt", Register },
                { "gameischeck", GameIsCheck },
                { "checkgameupdate", CheckGameUpdate },
                { "getuservip", GetUserVip },
                { "getpayitem", GetPayItem },
                { "payrequest", PayRequest },
                { "alipaymaketrade", AliPayMakeTrade },
                { "wxpayrequestnew", WXPayRequest },
                { "isuserfirstpaynew", PaidList },
                { "isusereverydaypay", DailyPackList },
                { "wxsharegame", ShareGame },
            };
        }

        public void Start()
        {
            foreach (string sHost in new[] { "127.0.0.1", "mb.game.example", "mbtest.game.example" })
            {
                m_Listener.Prefixes.Add("http://" + sHost + ":80/");
            }
            m_Listener.Start();
            m_Listener.BeginGetContext(OnContext, null);
        }

        private void OnContext(IAsyncResult ar)
        {
            HttpListenerContext context;
            try
            {
                context = m_Listener.EndGetContext(ar);
                m_Listener.BeginGetContext(OnContext, null);
            }
            catch (Exception)
            {
                return;     // listener closed
            }
            string sReply;
            try
            {
                sReply = Answer(context.Request);
            }
            catch (Exception e)
            {
                Console.WriteLine(TAG + e);
                sReply = Json(1, "服务器错误");
            }
            byte[] aBody = Encoding.UTF8.GetBytes(sReply);
            context.Response.ContentType = sReply.StartsWith("<") ? "text/html; charset=utf-8" : "text/plain; charset=utf-8";
            context.Response.OutputStream.Write(aBody, 0, aBody.Length);
            context.Response.Close();
        }

        private string Answer(HttpListenerRequest request)
        {
            string sBody = new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd();
            NameValueCollection query = HttpUtility.ParseQueryString(request.Url.Query);
            string sPage = request.Url.AbsolutePath.Trim('/');
            Console.WriteLine(TAG + sPage + request.Url.Query + " " + sBody);
            lock (m_State)
            {
                if (sPage.Equals("center.aspx", StringComparison.OrdinalIgnoreCase))
                {
                    return ActivityPage(Decipher(sBody, c_sActivityDesKey));
                }
                NameValueCollection form = HttpUtility.ParseQueryString(sBody, Encoding.UTF8);
                string sAction = query["action"] ?? form["action"];
                if (sAction != null && sAction.Equals("wxsharegame", StringComparison.OrdinalIgnoreCase))
                {
                    form = Decipher(sBody, c_sShareDesKey);
                }
                Func<NameValueCollection, object> action;
                if (sAction == null || !m_dtyActions.TryGetValue(sAction, out action))
                {
                    return Json(1, "未知请求");
                }
                object reply = action(form);
                return reply as string ?? JsonSerializer.Serialize(reply);
            }
        }

        private static NameValueCollection Decipher(string sBody, string sKey)
        {
            return HttpUtility.ParseQueryString(DESHelp.Decipher(sBody.Trim(), sKey, CipherMode.ECB, PaddingMode.PKCS7) ?? string.Empty);
        }

        // The client's own signature: MD5 of the named fields in order, then the sign key.
        private static bool Signed(NameValueCollection form, params string[] aFields)
        {
            string sClear = string.Concat(aFields.Select(f => form[f])) + ServerState.c_sSignKey;
            return MD5Help.GetMD5Code1(sClear).Equals(form["sign"], StringComparison.OrdinalIgnoreCase);
        }

        private static string Json(int nResult, string sMessage)
        {
            return JsonSerializer.Serialize(new { Result = nResult, Message = sMessage });
        }

        private UserRecord UserOf(NameValueCollection form, string sField)
        {
            uint uUserID;
            return uint.TryParse(form[sField], out uUserID) ? m_State.FindUser(uUserID) : null;
        }

        private object Login(NameValueCollection form)
        {
            if (!Signed(form, "accounts", "machineid", "password", "siteid", "unionid"))
            {
                return Json(1, "签名错误");
            }
            UserRecord user = m_State.FindAccount(form["accounts"] ?? string.Empty);
            if (!m_State.PasswordMatches(user, form["password"]))
            {
                return Json(2, "账号或密码错误");
            }
            return new { Result = c_nOK, Accounts = user.Accounts, Password = user.Password, Message = string.Empty };
        }

        // WeChat sign-in: the account of an open id is made on its first sign-in.
        private object WXLogin(NameValueCollection form)
        {
            string sOpenID = form["openid"];
            if (!Signed(form, "code", "gameid", "openid", "siteid", "unionid") || string.IsNullOrEmpty(sOpenID))
            {
                return Json(1, "签名错误");
            }
            string sAccounts = "wx" + MD5Help.GetMD5Code2(sOpenID).Substring(0, 24);
            UserRecord user = m_State.FindAccount(sAccounts);
            if (user == null)
            {
                user = m_State.CreateUser(sAccounts, MD5Help.GetMD5Code1(Guid.NewGuid().ToString()), null);
                user.NickName = "微信玩家" + user.GameID;
            }
            return new { Result = c_nOK, Accounts = user.Accounts, Password = user.Password, Message = string.Empty };
        }

        private object Register(NameValueCollection form)
        {
            if (!Signed(form, "accounts", "machineid", "nickname", "password", "siteid", "unionid", "version"))
            {
                return Json(1, "签名错误");
            }
            string sAccounts = (form["accounts"] ?? string.Empty).Trim();
            string sNickName = (form["nickname"] ?? string.Empty).Trim();
            if (sAccounts.Length == 0 || Encoding.UTF8.GetByteCount(sAccounts) > 31 || string.IsNullOrEmpty(form["password"]))
            {
                return Json(2, "账号格式不正确");
            }
            if (sNickName.Length == 0 || Encoding.UTF8.GetByteCount(sNickName) > 31)
            {
                return Json(3, "昵称格式不正确");
            }
            if (m_State.FindAccount(sAccounts) != null)
            {
                return Json(4, "该账号已被注册");
            }
            m_State.CreateUser(sAccounts, form["password"], sNickName);
            return Json(c_nOK, "注册成功");
        }

        private object GameIsCheck(NameValueCollection form)
        {
            if (!Signed(form, "gameid", "gameversion"))
            {
                return Json(1, "签名错误");
            }
            return new { Result = c_nOK, Message = string.Empty, isCheck = m_State.ReviewVersion.Length > 0 && form["gameversion"] == m_State.ReviewVersion ? "1" : "0" };
        }

        // Names the newest release the server holds; the client compares it with its own version.
        private object CheckGameUpdate(NameValueCollection form)
        {
            if (!Signed(form, "gameid", "gameversion", "siteid", "unionid"))
            {
                return Json(1, "签名错误");
            }
            return new { Result = c_nOK, Message = string.Empty, Version = m_State.ReleaseVersion, IsforceUpdate = m_State.ForceUpdate ? "1" : "0", URL = string.Empty, ContentDescription = string.Empty };
        }

        private object GetUserVip(NameValueCollection form)
        {
            UserRecord user = UserOf(form, "userid");
            if (user == null)
            {
                return Json(1, "用户不存在");
            }
            bool bMonthCard = user.MonthCardEnd > DateTime.Now;
            return new
            {
                VipMonth = bMonthCard ? "1" : "0",
                VipTime = user.MonthCardEnd.ToString("yyyy-M-d H:m:s"),
                VipOrder = m_State.GetVipLevel(user).ToString(),     // the VIP tier, as the hall logon sends it
                Vip2 = m_State.GetVipLevel(user).ToString(),
                Vip2Experience = user.VipExperience.ToString(),
            };
        }

        private object GetPayItem(NameValueCollection form)
        {
            int nSubPayType;
            int.TryParse(form["subpaytype"], out nSubPayType);
            List<PayItem> liItems = m_State.PayItems.Where(p => p.SubPayType == nSubPayType).ToList();
            StringBuilder sb = new StringBuilder("<Results>");
            sb.Append(liItems.Count > 0 ? "<Result Result=\"100\" message=\"\"/>" : "<Result Result=\"101\" message=\"暂无商品\"/>");
            sb.Append("<Items>");
            foreach (PayItem item in liItems)
            {
                sb.AppendFormat("<Item id=\"{0}\" amount=\"{1}\" getjb=\"{2}\" senddiamond=\"{3}\"/>", item.ID, item.Rmb, item.Get, item.SendDiamond);
            }
            return sb.Append("</Items></Results>").ToString();
        }

        private object PayRequest(NameValueCollection form)
        {
            UserRecord user = UserOf(form, "UserID");
            int nPayType, nRmb, nProID, nSubPayType;
            int.TryParse(form["PayType"], out nPayType);
            int.TryParse(form["Rmb"], out nRmb);
            int.TryParse(form["ProID"], out nProID);
            int.TryParse(form["subpaytype"], out nSubPayType);
            if (user == null)
            {
                return Json(1, "用户不存在");
            }
            if (nRmb <= 0)
            {
                return Json(2, "金额错误");
            }
            OrderRecord order = m_State.CreateOrder(user.UserID, nPayType, nRmb, nProID, nSubPayType);
            return new { Result = c_nOK, OrderNum = order.OrderNum, Message = string.Empty };
        }

        private OrderRecord UnpaidOrder(string sOrderNum, string sFee)
        {
            OrderRecord order;
            if (sOrderNum == null || !m_State.Orders.TryGetValue(sOrderNum, out order) || order.Paid || order.Rmb.ToString() != sFee)
            {
                return null;
            }
            return order;
        }

        private object AliPayMakeTrade(NameValueCollection form)
        {
            OrderRecord order = UnpaidOrder(form["OrderID"], form["total_fee"]);
            if (order == null)
            {
                return Json(1, "订单不存在");
            }
            string sTrade = "out_trade_no=\"" + order.OrderNum + "\"&subject=\"" + form["subject"] + "\"&body=\"" + form["body"] + "\"&total_fee=\"" + order.Rmb + "\"";
            return Json(c_nOK, sTrade);
        }

        private object WXPayRequest(NameValueCollection form)
        {
            if (!Signed(form, "gameid", "ordernum", "rmb", "userid"))
            {
                return Json(1, "签名错误");
            }
            OrderRecord order = UnpaidOrder(form["ordernum"], form["rmb"]);
            if (order == null || order.UserID.ToString() != form["userid"])
            {
                return Json(2, "订单不存在");
            }
            string sTime = DateTimeOffset.Now.ToUnixTimeSeconds().ToString();
            string sNonce = MD5Help.GetMD5Code2(order.OrderNum + sTime);
            string sPrepay = "wx" + order.OrderNum;
            return new
            {
                Result = c_nOK, Message = string.Empty, appid = "YOUR_WX_APP_ID", partnerid = "688", prepayid = sPrepay,
                timestamp = sTime, noncestr = sNonce, package = "Sign=WXPay",
                sign = MD5Help.GetMD5Code1(sPrepay + sNonce + sTime + ServerState.c_sSignKey),
            };
        }

        private object PaidList(NameValueCollection form)
        {
            UserRecord user = UserOf(form, "userid");
            if (user == null)
            {
                return Json(1, "用户不存在");
            }
            var data = m_State.Orders.Values.Where(o => o.UserID == user.UserID && o.Paid)
                .Select(o => new { SubType = o.SubPayType, RMB = o.Rmb, Payed = "True" }).ToArray();
            return new { Data = data };
        }

        private object DailyPackList(NameValueCollection form)
        {
            UserRecord user = UserOf(form, "userid");
            if (user == null)
            {
                return Json(1, "用户不存在");
            }
            int nRemain = (int)(DateTime.Today.AddDays(1) - DateTime.Now).TotalSeconds;
            var data = m_State.PayItems.Where(p => p.SubPayType == 5).Select(p => new
            {
                SubType = p.SubPayType, RMB = p.Rmb, RemTime = nRemain,
                Payed = m_State.Orders.Values.Any(o => o.UserID == user.UserID && o.Paid && o.SubPayType == 5 && o.Rmb == p.Rmb && o.Time.Date == DateTime.Today) ? "True" : "False",
            }).ToArray();
            return new { Data = data };
        }

        private object ShareGame(NameValueCollection form)
        {
            if (!Signed(form, "custom", "gameid", "guid", "osversion", "password", "plat", "siteid", "type", "unionid", "userid", "version"))
            {
                return Json(1, "签名错误");
            }
            UserRecord user = UserOf(form, "userid");
            if (!m_State.PasswordMatches(user, form["password"]))
            {
                return Json(2, "用户不存在");
            }
            return new
            {
                Result = c_nOK, Message = string.Empty, ShareTitle = CMD_Plaza.GAME_NAME, ShareURL = "http://mb.game.example/share.aspx?gameid=" + user.GameID,
                ShareDescribe = user.NickName + "邀请你一起来捕鱼", ShareInviteTop = string.Empty, Shareimg = string.Empty, ShareID = (int)user.GameID,
            };
        }

        // The activities page: the signed-in user's fortune and the messages the page posts back to
        // the game (UIPanelActivity.OnWebCallBack), each a link "unity:<url-encoded json>".
        private string ActivityPage(NameValueCollection keys)
        {
            UserRecord user = UserOf(keys, "userid");
            if (!Signed(keys, "appid", "guid", "password", "userid") || !m_State.PasswordMatches(user, keys["password"]))
            {
                return "<html><body><p>请重新登录</p></body></html>";
            }
            StringBuilder sb = new StringBuilder("<html><body>");
            sb.AppendFormat("<p>{0} 鱼币:{1} 云钻:{2}</p>", WebUtility.HtmlEncode(user.NickName), user.Gold, user.Diamond);
            AppendLink(sb, "充值", new { cmd = "charge", subcmd = "view", body = new { } });
            foreach (PayItem item in m_State.PayItems.Where(p => p.SubPayType <= 1))
            {
                var body = new { propid = 1 - item.SubPayType, productid = 688, price = item.Rmb, amount = item.Get, subpaytype = item.SubPayType };
                AppendLink(sb, "抢购" + item.Get + (item.SubPayType == 0 ? "云钻" : "鱼币"), new { cmd = "charge", subcmd = "panicbuying", body });
            }
            AppendLink(sb, "刷新鱼币", new { cmd = "refresh", subcmd = "fortune", body = new { } });
            AppendLink(sb, "刷新道具", new { cmd = "refresh", subcmd = "skill", body = new { } });
            return sb.Append("</body></html>").ToString();
        }

        private static void AppendLink(StringBuilder sb, string sLabel, object message)
        {
            sb.AppendFormat("<p><a href=\"unity:{0}\">{1}</a></p>", Uri.EscapeDataString(JsonSerializer.Serialize(message)), sLabel);
        }
    }
}
