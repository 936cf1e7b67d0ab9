// 테스트: 공지 바와 N샵·옥션·지마켓·통합 페이지의 판매자 검색 (페이지 코드가 만드는 요청 그대로 서버 대용에 보낸다).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using Newtonsoft.Json.Linq;
using Xunit;
using 오픈마켓판매자수집기.Helper;
using 오픈마켓판매자수집기.Model;

namespace Tests
{
    /// <summary>
    /// Sends the seller-search requests that the market pages build to the local server, and checks
    /// what comes back. The "server" collection shares ServerFixture, which sets a global proxy, so
    /// these tests run one after another with the other tests in that collection. The category test
    /// compares the category-list endpoint with the distinct categories found in every collected
    /// seller row. The search test checks each collected row against the filters it was built from.
    /// Both tests fetch rows through Collect, which reads the count response first, then fetches
    /// pages 1 to maxpageno and requires the row count to equal total.
    /// </summary>
    [Collection("server")]
    public class MarketSearchTests
    {
        #region 공지 바

        /// <summary>
        /// MainWindowModel.GetNotice 의 요청: 최신 공지의 제목과 링크
        /// </summary>
        [Fact]
        public void NoticeBar_GetsLatestTitleAndLink()
        {
            string Classname = "marketdbpro";
            // The format string has no placeholders, so string.Format returns the concatenated
            // text unchanged, and the CLASS value is sent raw. Unlike the other queries here, this
            // one has no leading '&'.
            JObject json1 = WebControllor.ServerSender("http://market.example/lib/control.siso", string.Format("dbControl=getNotice5&CONNECTCODE=PC&siteUrl=market.example&CLASS=" + Classname + ""));

            // Only the first data entry is checked, and it is taken as the latest notice.
            Assert.Equal("Y", (string)json1["result"]);
            Assert.False(string.IsNullOrEmpty((string)json1["data"][0]["b_title"]));
            // The link must parse as an absolute URI, so a relative path such as "/board/1" fails.
            Assert.True(Uri.IsWellFormedUriString((string)json1["data"][0]["href"], UriKind.Absolute));
        }

        #endregion

        #region 분류 목록

        /// <summary>
        /// 생성자들이 받는 분류 목록은 그 마켓(통합은 모든 마켓) 판매자들의 분류와 같다
        /// </summary>
        [Theory]
        [InlineData("http://collector.example/lib/control.siso", "")]
        [InlineData("http://collector-server.example/lib/control.siso", "N샵")]
        [InlineData("http://seller-data.example/lib/control.siso", "옥션")]
        [InlineData("http://sellerdata.example/lib/control.siso", "지마켓")]
        public void CategoryList_IsTheMarketsCategories(string url, string market)
        {
            // An empty market means the integrated page, so keyword and word are left out and
            // every market's categories come back. "N샵" instead yields
            // "&dbControl=setMallDataCateListCnt&keyword=od_class&word=N샵", with the market name
            // not URL-encoded.
            string query = market.Length == 0
                ? String.Format("&dbControl={0}", "setMallDataCateListCnt")
                : string.Format("&dbControl={0}&keyword={1}&word={2}", "setMallDataCateListCnt", "od_class", market);
            List<string> categories = WebControllor.ServerSender(url, query)["data"].Select(t => (string)t["od_cate"]).ToList();

            // Empty word2 and word3 leave the category and shop-name filters blank, so every row
            // of the market is collected.
            List<JToken> rows = Collect(url, string.Format("&dbControl={0}&keyword={1}&word={2}&keyword2={3}&word2={4}&keyword3={5}&word3={6}", "setMallDataListCnt", "od_class", market, "od_cate", "", "od_mall", ""));
            // Both sides are sorted and compared as sequences, so any duplicate in the category
            // list makes the test fail, because the Distinct side has none.
            Assert.Equal(rows.Select(r => (string)r["od_cate"]).Distinct().OrderBy(c => c), categories.OrderBy(c => c));
        }

        #endregion

        #region 판매자 검색

        /// <summary>
        /// 각 페이지의 Search 가 만드는 건수 요청 (마켓, 분류, 상호 일부, 날짜)
        /// </summary>
        public static IEnumerable<object[]> Searches()
        {
            // The range runs from ten days ago to today, both as yyyy-MM-dd; only the N샵 case
            // sends them as SDATE and EDATE.
            string sdate = DateTime.Today.AddDays(-10).ToString("yyyy-MM-dd"), edate = DateTime.Today.ToString("yyyy-MM-dd");
            // NShopViewModel
            yield return new object[] { "http://collector-server.example/lib/control.siso", string.Format("&dbControl={0}&keyword={1}&word={2}&keyword2={3}&word2={4}&keyword3={5}&word3={6}&SDATE={7}&EDATE={8}", "setMallDataListCnt", "od_class", "N샵", "od_cate", "식품", "od_mall", HttpUtility.UrlEncode("푸드"), sdate, edate), "N샵", "식품", "푸드", sdate, edate };
            // AuctionViewModel
            yield return new object[] { "http://seller-data.example/lib/control.siso", string.Format("&dbControl={0}&keyword={1}&word={2}&keyword2={3}&word2={4}&keyword3={5}&word3={6}", "setMallDataListCnt", "od_class", "옥션", "od_cate", "", "od_mall", HttpUtility.UrlEncode("(주)")), "옥션", "", "(주)", "", "" };
            // GmarketViewModel
            string od_cate = "생활/건강", str_title = "";
            // Only the shop name is URL-encoded; the category "생활/건강" goes into the query raw.
            // str_title is empty, so word3 is blank and the name expected from the rows is "".
            yield return new object[] { "http://sellerdata.example/lib/control.siso", $"&dbControl=setMallDataListCnt&keyword=od_class&word=지마켓&keyword2=od_cate&word2={od_cate}&keyword3=od_mall&word3={HttpUtility.UrlEncode(str_title)}", "지마켓", od_cate, "", "", "" };
            // TotalCollectionViewModel
            yield return new object[] { "http://collector.example/lib/control.siso", String.Format("&dbControl={0}&keyword={1}&word={2}&keyword2={3}&word2={4}&keyword3={5}&word3={6}", "setMallDataListCnt", "od_class", "", "od_cate", "", "od_mall", HttpUtility.UrlEncode("푸드")), "", "", "푸드", "", "" };
        }

        /// <summary>
        /// 건수 요청 뒤 모든 페이지: 행마다 모든 키가 있고 조건에 맞으며, 행 수는 total 과 같다
        /// </summary>
        [Theory]
        [MemberData(nameof(Searches))]
        public void Search_PagesHoldMatchingRows(string url, string query, string market, string cate, string name, string sdate, string edate)
        {
            // Collect already fails the test if the result is not "Y" or the page rows don't add
            // up to total.
            List<JToken> rows = Collect(url, query);

            // A non-empty result is required so that the per-row checks below actually run.
            Assert.NotEmpty(rows);
            foreach (JToken row in rows)
            {
                // Only presence is checked: a key holding a JSON null still yields a non-null
                // token.
                foreach (string key in new[] { "od_class", "od_mall", "od_mall_name", "od_cate", "od_com_is", "od_url", "od_cnt", "od_mall_level", "od_ceo_name", "od_addr", "od_email", "od_ein", "od_tong_number", "od_regdate", "od_tel", "od_fax" })
                    Assert.NotNull(row[key]);
                // An empty filter value skips the check, as with the integrated page's market "".
                if (market.Length > 0) Assert.Equal(market, (string)row["od_class"]);
                if (cate.Length > 0) Assert.Equal(cate, (string)row["od_cate"]);
                // An empty name always passes, since every string contains "".
                Assert.Contains(name, (string)row["od_mall"]);
                // The date is parsed from the first element StringHelper.strSplit gives for a
                // space, dropping any time part.
                DateTime date = Convert.ToDateTime(StringHelper.strSplit((string)row["od_regdate"], " ")[0]);
                // Both ends are inclusive and edate parses to midnight, so a row dated today
                // passes because only its date part was kept.
                if (sdate.Length > 0) Assert.InRange(date, DateTime.Parse(sdate), DateTime.Parse(edate));
            }
        }

        /// <summary>
        /// 페이지들이 하듯 건수를 받고 1..maxpageno 페이지를 모은다 (행 수가 total 과 같은지 본다)
        /// </summary>
        static List<JToken> Collect(string url, string query)
        {
            // The first request, without pagenum, returns only result, total and maxpageno.
            JObject count = WebControllor.ServerSender(url, query);
            Assert.Equal("Y", (string)count["result"]);

            List<JToken> rows = new List<JToken>();
            // maxpageno is re-read on each pass. When it is 0, no page is fetched and total must
            // then be 0.
            for (int i = 1; i <= (int)count["maxpageno"]; i++)
                rows.AddRange(WebControllor.ServerSender(url, query + "&pagenum=" + i)["data"]);
            // A skipped or repeated page shows up here as a count that differs from total.
            Assert.Equal((int)count["total"], rows.Count);
            return rows;
        }

        #endregion
    }
}
