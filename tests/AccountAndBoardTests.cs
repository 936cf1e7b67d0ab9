// 테스트: 공지사항 게시판·약관·입금 계좌(ApiHelper), 가입한 회원의 로그인, 아무도 답하지 않을 때의 실패 값.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text;
using System.Web;
using Newtonsoft.Json.Linq;
using Xunit;
using 오픈마켓판매자수집기.Helper;
using 오픈마켓판매자수집기.Model;

namespace Tests
{
    /// <summary>
    /// Puts the class in the xUnit collection named server, so xUnit does not run its tests in
    /// parallel with other classes in that collection.
    /// </summary>
    [Collection("server")]
    public class AccountAndBoardTests
    {
        #region 게시판 / 약관 / 계좌

        /// <summary>
        /// 공지사항 페이지의 목록: 최신 글부터, 글마다 링크
        /// </summary>
        [Fact]
        public void NoticeBoard_NewestFirstWithLinks()
        {
            RepData data = ApiHelper.GetBoardItemDataList1();
            List<BoardItemData> items = data.resultData as List<BoardItemData>;

            Assert.Equal("Y", data.result);
            Assert.NotEmpty(items);
            // The dates as returned are compared with the same dates sorted descending by ordinal
            // order. With "yyyy-MM-dd ..." strings this means newest first, and equal dates pass
            // in any order.
            Assert.Equal(items.Select(i => i.b_regdate).OrderByDescending(d => d, StringComparer.Ordinal), items.Select(i => i.b_regdate));
            // Every href must be an absolute URI, the form GotoLink hands to Process.Start.
            Assert.All(items, i => Assert.True(Uri.IsWellFormedUriString(i.href, UriKind.Absolute)));
        }

        /// <summary>
        /// 가입 약관 페이지의 두 글
        /// </summary>
        [Fact]
        public void Terms_HaveBothTexts()
        {
            JObject jObject = ApiHelper.GETTerm();

            Assert.False(string.IsNullOrEmpty((string)jObject["di_terms"]));
            Assert.False(string.IsNullOrEmpty((string)jObject["di_personal_information"]));
        }

        /// <summary>
        /// 결제 페이지의 입금 계좌와 상담 링크(qr)
        /// </summary>
        [Fact]
        public void BankAccount_IsComplete()
        {
            BankInformation bank = ApiHelper.GetBankInfo().resultData as BankInformation;

            Assert.False(string.IsNullOrEmpty(bank.bank_name));
            Assert.False(string.IsNullOrEmpty(bank.account_number));
            Assert.False(string.IsNullOrEmpty(bank.account_holder));
            Assert.True(Uri.IsWellFormedUriString(bank.qr, UriKind.Absolute));
        }

        #endregion

        #region 가입 / 로그인

        /// <summary>
        /// ApiHelper.ConfirmJoin 이 보내는 가입 뒤 LoginViewModel 의 로그인: 결제 전이라 기간은 가입 순간에 끝나 있다
        /// (ApiHelper 의 가입은 실패하면 메시지 창을 띄우므로 같은 요청을 직접 보낸다)
        /// </summary>
        [Fact]
        public void JoinedUser_LogsInUnpaid()
        {
            string id = "tester1", pw = "pass1234";
            // This is the raw form body that ServerSender posts. The name, phone and email are
            // URL-encoded, while id and pw are plain letters and digits and go as they are.
            JObject join = WebControllor.ServerSender(ApiHelper.ServerUrl, "dbControl=setJoin&id=" + id + "&pw=" + pw + "&pw2=" + pw + "&name=" + HttpUtility.UrlEncode("홍길동") + "&hp=" + HttpUtility.UrlEncode("010-1234-5678") + "&email=" + HttpUtility.UrlEncode("tester1@mail.example"));
            Assert.Equal("Y", (string)join["result"]);

            JObject res = WebControllor.ServerSender(ApiHelper.ServerUrl, "dbControl=getLogin&id=" + HttpUtility.UrlEncode(id) + "&pw=" + HttpUtility.UrlEncode(pw));
            Assert.Equal("Y", (string)res["result"]);
            Assert.Equal("홍길동", (string)res["data"]["name"]);
            Assert.Equal("Y", (string)res["data"]["is_first"]);
            Assert.True(int.Parse(res["data"]["price"].ToString()) > 0);
            DateTime end = DateTime.ParseExact((string)res["data"]["end_date"], "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            // The window runs from one minute before now up to now. It allows for the time between
            // joining and this check, and an end date in the future fails it.
            Assert.InRange(end, DateTime.Now.AddMinutes(-1), DateTime.Now);

            // A wrong password must still give a reply, with result N and a non-empty message,
            // rather than null.
            JObject wrong = WebControllor.ServerSender(ApiHelper.ServerUrl, "dbControl=getLogin&id=" + id + "&pw=wrong");
            Assert.Equal("N", (string)wrong["result"]);
            Assert.False(string.IsNullOrEmpty((string)wrong["msg"]));
        }

        #endregion

        #region 실패

        /// <summary>
        /// 아무도 답하지 않으면 ServerSender 와 ApiHelper 는 null, POST 와 POST2 는 ""
        /// </summary>
        [Fact]
        public void NothingAnswers_NullOrEmpty()
        {
            IWebProxy saved = WebRequest.DefaultWebProxy;
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + ServerFixture.FreePort());
            try
            {
                Dictionary<string, string> data = new Dictionary<string, string>() { { "dbControl", "getLocationSi3" }, { "si", "" } };
                // Each call must turn the failed connection into null or an empty string instead
                // of throwing.
                Assert.Null(WebControllor.ServerSender("http://market.example/lib/control.siso", "dbControl=getNotice5"));
                Assert.Equal(string.Empty, WebControllor.POST(data, "http://region-api.example/lib/control.siso", null, null, Encoding.UTF8));
                Assert.Equal(string.Empty, WebControllor.POST2(data, "http://coupangdb.sellerdb.example/lib/control.siso", null, null, Encoding.UTF8, null));
                Assert.Null(ApiHelper.GetBoardItemDataList1());
            }
            finally
            {
                WebRequest.DefaultWebProxy = saved;
            }
        }

        #endregion
    }
}
