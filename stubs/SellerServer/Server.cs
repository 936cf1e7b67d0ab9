// 판매자 서버 대용의 HTTP 부분: 모든 호스트(프록시를 거친 요청 포함)의 /lib/control.siso 와 카드 결제 페이지에 답한다.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SellerServer
{
    /// <summary>
    /// 제작사 서버를 대신하는 서버 (호스트 이름은 보지 않는다)
    /// </summary>
    public partial class Server
    {
        #region 필드

        readonly HttpListener listener = new HttpListener();
        Thread loop;

        #endregion

        #region 시작 / 정지

        /// <summary>
        /// port 의 모든 호스트에서 듣고, dataFile(JSON)의 데이터로 답한다
        /// </summary>
        public Server(int port, string dataFile)
        {
            listener.Prefixes.Add("http://*:" + port + "/");
            LoadData(dataFile);
        }

        public void Start()
        {
            listener.Start();
            loop = new Thread(Listen) { IsBackground = true };
            loop.Start();
        }

        public void Stop()
        {
            listener.Close();
        }

        #endregion

        #region 요청 처리

        void Listen()
        {
            while (true)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch { return; }
                ThreadPool.QueueUserWorkItem(_ => Answer(context));
            }
        }

        /// <summary>
        /// 요청 한 건에 답한다 (경로만 보고 호스트는 보지 않는다)
        /// </summary>
        void Answer(HttpListenerContext context)
        {
            try
            {
                string raw = context.Request.RawUrl;
                // 프록시를 거치면 요청 줄이 절대 주소다
                if (raw.StartsWith("http", StringComparison.OrdinalIgnoreCase))
                {
                    int slash = raw.IndexOf('/', raw.IndexOf("//") + 2);
                    raw = slash < 0 ? "/" : raw.Substring(slash);
                }
                string path = raw.Split('?')[0];
                string query = raw.Contains("?") ? raw.Substring(raw.IndexOf('?') + 1) : "";

                string body;
                using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                    body = reader.ReadToEnd();

                Dictionary<string, string> fields = Fields(query + "&" + body);
                string reply, type = "text/html; charset=utf-8";
                int status = 200;
                if (path.Equals("/lib/control.siso", StringComparison.OrdinalIgnoreCase))
                {
                    reply = JsonConvert.SerializeObject(Control(fields), new JsonSerializerSettings { StringEscapeHandling = StringEscapeHandling.EscapeNonAscii });
                    type = "application/json; charset=utf-8";
                }
                else if (path.Equals("/pay/zeropay.siso", StringComparison.OrdinalIgnoreCase))
                    reply = Html("카드 결제", "카드 결제는 현재 이용할 수 없습니다. 무통장 입금을 이용해 주세요.");
                else if (path.Equals("/board.siso", StringComparison.OrdinalIgnoreCase) && BoardItem(Get(fields, "no")) is JObject item)
                    reply = Html((string)item["b_title"], (string)item["content"]);
                else
                {
                    status = 404;
                    reply = Html("없는 페이지", "요청한 페이지가 없습니다.");
                }

                byte[] bytes = Encoding.UTF8.GetBytes(reply);
                context.Response.StatusCode = status;
                context.Response.ContentType = type;
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
            catch (Exception e)
            {
                Console.WriteLine("요청 처리 실패: " + e.Message);
                try { context.Response.Abort(); } catch { }
            }
        }

        /// <summary>
        /// k=v&amp;k=v 를 나누고 값마다 UrlDecode 한다 (날 UTF-8 한글은 그대로 남는다)
        /// </summary>
        static Dictionary<string, string> Fields(string text)
        {
            Dictionary<string, string> fields = new Dictionary<string, string>();
            foreach (string pair in text.Split('&'))
            {
                if (pair.Length == 0) continue;
                int eq = pair.IndexOf('=');
                string key = HttpUtility.UrlDecode(eq < 0 ? pair : pair.Substring(0, eq));
                fields[key] = eq < 0 ? "" : HttpUtility.UrlDecode(pair.Substring(eq + 1));
            }
            return fields;
        }

        static string Get(Dictionary<string, string> fields, string key)
        {
            string value;
            return fields.TryGetValue(key, out value) ? value.Trim() : "";
        }

        static string Html(string title, string text)
        {
            return "<!DOCTYPE html><html><head><meta charset=\"utf-8\"><title>" + HttpUtility.HtmlEncode(title) + "</title></head><body><h3>"
                + HttpUtility.HtmlEncode(title) + "</h3><p>" + HttpUtility.HtmlEncode(text) + "</p></body></html>";
        }

        #endregion
    }
}
