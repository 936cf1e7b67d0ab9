using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using Newtonsoft.Json.Linq;

namespace 오픈마켓판매자수집기.Model
{
    /// <summary>
    /// 서버와 웹 요청 (실패하면 ServerSender 는 null, 나머지는 "")
    /// </summary>
    public static class WebControllor
    {
        #region 서버

        /// <summary>
        /// query("&amp;k=v&amp;k=v" 또는 "k=v&amp;k=v")를 UTF-8 폼으로 POST 하고 JSON 응답을 읽는다. 실패하면 null
        /// </summary>
        public static JObject ServerSender(string url, string query)
        {
            try
            {
                string res = Send(url, "POST", query.TrimStart('&'), null, null, Encoding.UTF8, null, "");
                return JObject.Parse(res);
            }
            catch
            {
                return null;
            }
        }

        #endregion

        #region POST / GET

        /// <summary>
        /// data 를 k=v&amp;k=v 폼(값은 호출한 쪽이 넘긴 그대로)으로 POST 한다. 실패하면 ""
        /// </summary>
        public static string POST(Dictionary<string, string> data, string url, CookieContainer cookie, string referer, Encoding encoding, string proxy = null, string contentType = "")
        {
            try
            {
                return Send(url, "POST", string.Join("&", data.Select(d => d.Key + "=" + d.Value)), cookie, referer, encoding, proxy, contentType);
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// 쿠팡 검색용 POST (POST 와 같다)
        /// </summary>
        public static string POST2(Dictionary<string, string> data, string url, CookieContainer cookie, string referer, Encoding encoding, string proxy = null)
        {
            return POST(data, url, cookie, referer, encoding, proxy);
        }

        /// <summary>
        /// proxy("host:port")를 거쳐 GET 한다. 실패하면 ""
        /// </summary>
        public static string ProxyGET(string url, CookieContainer cookie, Encoding encoding, string referer, string proxy)
        {
            try
            {
                return Send(url, "GET", null, cookie, referer, encoding, proxy, "");
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// 요청 한 번 (body 가 null 이면 본문 없음). 응답은 encoding 으로 읽는다
        /// </summary>
        static string Send(string url, string method, string body, CookieContainer cookie, string referer, Encoding encoding, string proxy, string contentType)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = method;
            request.CookieContainer = cookie;
            request.Referer = referer;
            if (!string.IsNullOrEmpty(proxy))
                request.Proxy = new WebProxy(proxy);

            if (body != null)
            {
                byte[] bytes = encoding.GetBytes(body);
                request.ContentType = string.IsNullOrEmpty(contentType) ? "application/x-www-form-urlencoded" : contentType;
                request.ContentLength = bytes.Length;
                using (Stream stream = request.GetRequestStream())
                    stream.Write(bytes, 0, bytes.Length);
            }

            using (WebResponse response = request.GetResponse())
            using (StreamReader reader = new StreamReader(response.GetResponseStream(), encoding))
                return reader.ReadToEnd();
        }

        #endregion
    }
}
