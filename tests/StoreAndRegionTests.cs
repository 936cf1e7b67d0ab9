// 테스트: 쿠팡·쿠팡(신규) 페이지의 판매자 검색과 시/도·구/군 목록, 통합 페이지의 두 번째 출처 (페이지 코드가 만드는 요청 그대로).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using Newtonsoft.Json.Linq;
using Xunit;
using 오픈마켓판매자수집기.Helper;
using 오픈마켓판매자수집기.Model;

namespace Tests
{
    /// <summary>
    /// Tests the Coupang and new Coupang store searches, the integrated page's second source, and
    /// the city and district lists, using the requests those pages build. They are sent to the
    /// local server of the shared "server" fixture. POST2 and POST return raw JSON text that is
    /// parsed here, while ServerSender returns a parsed JObject. Both paged store searches go
    /// through Pages, which keeps requesting p = 1, 2, … until result "N", and requires more than
    /// one page and no repeated "site" value.
    /// </summary>
    [Collection("server")]
    public class StoreAndRegionTests
    {
        #region 판매자 검색

        /// <summary>
        /// CoupangViewModel.CoupangSearch: POST2 로 p = 1, 2, ... 를 "N" 까지. 행은 지역과 이름에 맞고 겹치지 않는다
        /// </summary>
        [Theory]
        [InlineData("서울특별시", "강남구", "")]
        [InlineData("전체", "전체", "(주)")]
        public void CoupangSearch_PagesUntilN(string SI, string gungu, string Kwd)
        {
            // The combo-box labels "시/도" and "전체" mean no filter, so the second case ends up
            // filtering only by name.
            if (SI.Equals("시/도") || SI.Equals("전체")) SI = string.Empty;
            if (gungu.Equals("구/군") || gungu.Equals("전체")) gungu = string.Empty;

            // City and district are each encoded and then joined with no separator into addr, e.g.
            // "서울특별시" followed by "강남구".
            List<JToken> rows = Pages(p => WebControllor.POST2(new Dictionary<string, string>()
            {
                { "dbControl", "getSmartstoreinfoData" },
                { "addr", HttpUtility.UrlEncode(SI) + HttpUtility.UrlEncode(gungu) },
                { "name", HttpUtility.UrlEncode(Kwd) },
                { "p", p.ToString() },
            }, "http://coupangdb.sellerdb.example/lib/control.siso", null, null, Encoding.UTF8, null));

            foreach (JToken s in rows)
            {
                // Spaces are removed from the address so that "서울특별시 강남구 …" matches "서울특별시강남구".
                // When both filters are empty, any address passes.
                Assert.StartsWith(SI + gungu, s["address"].ToString().Replace(" ", ""));
                // An empty keyword always passes.
                Assert.Contains(Kwd, s["name"].ToString());
            }
        }

        /// <summary>
        /// CoupangNewViewModel 의 검색: POST 로 "N" 까지, 등록일은 기본값(이틀 전)
        /// </summary>
        [Fact]
        public void CoupangNewSearch_PagesUntilN_WithinRegisterDates()
        {
            string SI = "", gungu = "", key = "";
            // EDate equals SDate, so the window is the single day two days before today.
            string SDate = DateTime.Now.AddDays(-2).ToString("yyyy-MM-dd"), EDate = SDate;

            List<JToken> rows = Pages(p => WebControllor.POST(new Dictionary<string, string>()
            {
                { "dbControl" , "getSmartstoreinfoData"},
                { "addr", HttpUtility.UrlEncode(SI)+HttpUtility.UrlEncode(gungu) },
                { "name", HttpUtility.UrlEncode(key) },
                { "sregdate", DateTime.Parse(SDate).ToString("yyyy-MM-dd") },
                { "eregdate", DateTime.Parse(EDate).ToString("yyyy-MM-dd") },
                { "p", p.ToString() }
            }, "http://sellerdb.example/lib/control.siso", null, null, Encoding.UTF8));

            // Because the range is one day, every row's registration date must equal SDate
            // exactly.
            foreach (JToken item in rows)
                Assert.Equal(DateTime.Parse(SDate), Convert.ToDateTime(StringHelper.strSplit(item["c_regdate"].ToString(), " ")[0]));
        }

        /// <summary>
        /// TotalCollectionViewModel 의 두 번째 출처: ServerSender 로 si, gu, name(URL 인코딩), p=1; 없는 이름은 result "N" 과 빈 data[]
        /// </summary>
        [Fact]
        public void TotalSearch_StoreSourceFirstPage()
        {
            string Keyword = "주식회사";
            // City and district are empty, and only page 1 is requested, so only the first page's
            // rows are checked.
            JObject jObject2 = WebControllor.ServerSender("http://storedb.example/lib/control.siso", String.Format("&dbControl={0}&si={1}&gu={2}&name={3}&p={4}", "getSmartstoreinfoData", string.Empty, string.Empty, HttpUtility.UrlEncode(Keyword), 1.ToString()));

            Assert.Equal("Y", (string)jObject2["result"]);
            Assert.NotEmpty(jObject2["data"]);
            Assert.All(jObject2["data"], t => Assert.Contains(Keyword, t["name"].ToString()));

            // The name is sent without URL encoding; an unmatched name must give result "N"
            // together with an empty data array, not a missing one.
            JObject none = WebControllor.ServerSender("http://storedb.example/lib/control.siso", String.Format("&dbControl={0}&si={1}&gu={2}&name={3}&p={4}", "getSmartstoreinfoData", string.Empty, string.Empty, "없는판매자명", 1.ToString()));
            Assert.Equal("N", (string)none["result"]);
            Assert.Empty(Assert.IsType<JArray>(none["data"]));
        }

        /// <summary>
        /// p = 1, 2, ... 를 result "N" 까지 받아 모은다 (여러 페이지이고 겹치는 행이 없어야 한다)
        /// </summary>
        static List<JToken> Pages(Func<int, string> send)
        {
            List<JToken> rows = new List<JToken>();
            int p = 1;
            // A page whose result is "N" ends the loop, and its data is not added.
            while (true)
            {
                JObject o = JObject.Parse(send(p));
                if (o["result"].ToString().Equals("N")) break;
                rows.AddRange(o["data"]);
                p++;
            }
            // p is incremented once per "Y" page, so a single "Y" page ends with p equal to 2.
            // Requiring p > 2 demands at least two "Y" pages.
            Assert.True(p > 2, "한 페이지로 끝났다");
            // Pages that overlap would repeat a "site" value and make the distinct count smaller
            // than the row count.
            Assert.Equal(rows.Count, rows.Select(r => r["site"].ToString()).Distinct().Count());
            return rows;
        }

        #endregion

        #region 지역

        /// <summary>
        /// 쿠팡 페이지의 시/도 목록 (Encoding.Default 로 읽고, "," 나 "." 로 묶인 이름은 나눈다)
        /// </summary>
        [Fact]
        public void Cities_SplitLikeThePage()
        {
            Dictionary<string, string> data = new Dictionary<string, string>();
            data.Add("dbControl", "getLocationSi3");
            // An empty si requests every city.
            data.Add("si", HttpUtility.HtmlEncode(""));
            // The response is read with Encoding.Default, as the Coupang page does, rather than
            // with UTF-8.
            string js = WebControllor.POST(data, "http://work.regiondata.example/lib/control.siso", null, null, Encoding.Default, null, "");

            List<string> res = new List<string>();
            // An entry such as "A,B" or "A.B" adds two names, and Contains stops a repeated name
            // from being added twice.
            foreach (JToken k in JObject.Parse(js)["data"])
                foreach (string s in k["si"].ToString().Split(',', '.'))
                    if (!res.Contains(s)) res.Add(s);

            Assert.Contains("서울특별시", res);
            Assert.Contains("경기도", res);
            // The list can outgrow the entry count only if at least one entry splits into several
            // names; removing duplicates can only shrink it.
            Assert.True(res.Count > JObject.Parse(js)["data"].Count(), "여러 이름을 가진 시/도가 없다");
        }

        /// <summary>
        /// 쿠팡(신규) 페이지의 구/군 목록: 시/도 이름을 손으로 %XX(UTF-8) 로 만들어 보낸다. 모르는 시/도는 "N"
        /// </summary>
        [Theory]
        [InlineData("서울특별시", "강남구")]
        [InlineData("강원도", "춘천시")]
        [InlineData("경기도", "수원시")]
        [InlineData("없는도", null)]
        public void Districts_OfHandEncodedCity(string si, string district)
        {
            string ResultString = "";
            // {0:X} writes uppercase hex without padding, so each byte of 0x10 or above becomes
            // "%XX"; the UTF-8 bytes of these Korean names are all 0x80 or above.
            foreach (byte b in Encoding.UTF8.GetBytes(si)) ResultString += "%" + String.Format("{0:X}", b);
            string json = WebControllor.POST(new Dictionary<string, string>() { { "dbControl", "getLocationSiGunGu3" }, { "si", ResultString } }, "http://region-api.example/lib/control.siso", null, null, Encoding.UTF8);
            JObject obj = JObject.Parse(json);

            // A null district marks a city the server doesn't know, so only result "N" is
            // expected.
            if (district == null)
                Assert.Equal("N", obj["result"].ToString());
            else
                Assert.Contains(district, obj["data"].Select(t => t["gungu"].ToString()));
        }

        #endregion
    }
}
