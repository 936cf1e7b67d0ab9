using System.Collections.Generic;
using System.Web;
using Newtonsoft.Json.Linq;
using 오픈마켓판매자수집기.Model;

namespace 오픈마켓판매자수집기.Helper
{
    /// <summary>
    /// 회원, 결제, 공지사항 서버 요청 (market.example/lib/control.siso)
    /// </summary>
    public static class ApiHelper
    {
        #region 공통

        /// <summary>
        /// 서버 주소
        /// </summary>
        public const string ServerUrl = MainWindowModel.url + MainWindowModel.URL + "/lib/control.siso";

        /// <summary>
        /// dbControl 명령과 값(URL 인코딩해서)을 보낸다. 실패하면 null
        /// </summary>
        internal static JObject Send(string dbControl, params string[] fields)
        {
            string query = "dbControl=" + dbControl;
            for (int i = 0; i + 1 < fields.Length; i += 2)
                query += "&" + fields[i] + "=" + HttpUtility.UrlEncode(fields[i + 1]);
            return WebControllor.ServerSender(ServerUrl, query);
        }

        /// <summary>
        /// 응답을 RepData 로 (실패하면 null)
        /// </summary>
        static RepData ToRepData(JObject res, object resultData)
        {
            if (res == null) return null;
            return new RepData { result = (string)res["result"], message = (string)res["msg"], resultData = resultData };
        }

        static bool IsOK(JObject res)
        {
            return res != null && (string)res["result"] == "Y";
        }

        /// <summary>
        /// 서버 응답의 msg 를 사용자에게 알린다 (응답이 없으면 연결 실패)
        /// </summary>
        internal static void Tell(JObject res)
        {
            Module_Main.ShowMessageBox(null, res == null ? "서버에 연결할 수 없습니다. 잠시후 다시시도해주세요." : (string)res["msg"]);
        }

        #endregion

        #region 조회

        /// <summary>
        /// 무통장 입금 계좌 (실패하면 null)
        /// </summary>
        public static RepData GetBankInfo()
        {
            JObject res = Send("getBankInfo");
            if (!IsOK(res)) return null;
            return ToRepData(res, res["data"].ToObject<BankInformation>());
        }

        /// <summary>
        /// 공지사항 목록, 최신순 (실패하면 null)
        /// </summary>
        public static RepData GetBoardItemDataList1()
        {
            JObject res = Send("getBoardList");
            if (!IsOK(res)) return null;
            return ToRepData(res, res["data"].ToObject<List<BoardItemData>>());
        }

        /// <summary>
        /// 이용약관 (di_terms, di_personal_information). 실패하면 null
        /// </summary>
        public static JObject GETTerm()
        {
            JObject res = Send("getTerms");
            return IsOK(res) ? res["data"] as JObject : null;
        }

        #endregion

        #region 회원가입

        /// <summary>
        /// 아이디 중복확인 (resultData true 면 사용 가능)
        /// </summary>
        public static RepData CheckedID(string id)
        {
            return CheckFree(Send("getIdCheck", "id", id));
        }

        /// <summary>
        /// 이메일 중복확인 (resultData true 면 사용 가능)
        /// </summary>
        public static RepData CheckedEmail(string email)
        {
            return CheckFree(Send("getEmailCheck", "email", email));
        }

        static RepData CheckFree(JObject res)
        {
            Tell(res);
            return ToRepData(res, IsOK(res) && (bool)res["data"]) ?? new RepData { result = "N", resultData = false };
        }

        /// <summary>
        /// 인증번호 문자 발송. 보낸 인증번호를 돌려준다 (실패하면 "")
        /// </summary>
        public static string CertPhone(string hp)
        {
            JObject res = Send("setCertPhone", "hp", hp);
            Tell(res);
            return IsOK(res) ? (string)res["data"] : string.Empty;
        }

        /// <summary>
        /// 회원가입. 실패하면 이유를 알린다
        /// </summary>
        public static bool ConfirmJoin(string id, string pwd, string pwdConfirm, string name, string hp, string email)
        {
            JObject res = Send("setJoin", "id", id, "pw", pwd, "pw2", pwdConfirm, "name", name, "hp", hp, "email", email);
            if (IsOK(res)) return true;
            Tell(res);
            return false;
        }

        #endregion

        #region 아이디 / 비밀번호 찾기

        public static void FindID(string name, string hp)
        {
            JObject res = Send("getFindId", "name", name, "hp", hp);
            if (IsOK(res))
                Module_Main.ShowMessageBox(null, "회원님의 아이디는 " + (string)res["data"] + " 입니다.");
            else
                Tell(res);
        }

        public static void FindPW(string name, string email, string hp)
        {
            Tell(Send("getFindPw", "name", name, "email", email, "hp", hp));
        }

        #endregion

        #region 결제

        /// <summary>
        /// 무통장 입금 신청 (결제 페이지의 입금자명, 기간, 금액)
        /// </summary>
        public static void BankPay()
        {
            var page = ((MainWindowModel)Module_Main._MainWindow.DataContext).PaymentViewModel;
            Tell(Send("setBankPay", "id", Module_Main.Hello_Id, "name", page.BuyName, "month", page.Period.Replace("개월", string.Empty), "price", page.Price.Replace(",", string.Empty)));
        }

        #endregion
    }
}
