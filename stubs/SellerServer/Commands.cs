// 판매자 서버 대용의 명령 부분: 서버 규약(/lib/control.siso)의 dbControl 마다 데이터 파일(sellerdata.json)과 메모리의 회원으로 답한다.
// 문자·메일은 보낼 수 없어 콘솔에 쓰고, 결제는 미납으로만 답한다 (입금 확인은 일어나지 않는다).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Newtonsoft.Json.Linq;

namespace SellerServer
{
    public partial class Server
    {
        #region 데이터

        /// <summary>
        /// 한 페이지의 행 수 (작게 두어 한 번의 검색이 여러 페이지가 되게 한다)
        /// </summary>
        const int PageSize = 5;

        static readonly string[] SellerKeys = { "od_class", "od_mall", "od_mall_name", "od_cate", "od_com_is", "od_url", "od_cnt", "od_mall_level", "od_ceo_name", "od_addr", "od_email", "od_ein", "od_tong_number", "od_regdate", "od_tel", "od_fax" };
        static readonly string[] StoreKeys = { "name", "ceo", "bcode", "bcoden", "tel", "mail", "address", "site", "c_regdate" };

        List<JObject> sellers, stores, board;
        JObject regions, terms, bank;
        int price;

        /// <summary>
        /// 회원 (메모리에만 둔다)
        /// </summary>
        class User
        {
            public string id, pw, name, hp, email;
            public DateTime joined;
        }

        readonly List<User> users = new List<User>();
        readonly List<string> bankPays = new List<string>();
        readonly Random random = new Random();

        /// <summary>
        /// 데이터 파일을 읽는다. 행마다 빠진 키는 ""로 채우고 최근 것부터 둔다
        /// </summary>
        void LoadData(string dataFile)
        {
            JObject data = JObject.Parse(File.ReadAllText(dataFile, Encoding.UTF8));
            sellers = data["sellers"].Select(r => Fill((JObject)r, SellerKeys, "od_regdate")).OrderByDescending(r => (string)r["od_regdate"]).ToList();
            stores = data["stores"].Select(r => Fill((JObject)r, StoreKeys, "c_regdate")).OrderByDescending(r => (string)r["c_regdate"]).ToList();
            board = data["board"].Cast<JObject>().OrderByDescending(b => (string)b["b_regdate"]).ToList();
            foreach (JObject item in board)
                item["href"] = "http://market.example/board.siso?no=" + item["no"];
            regions = (JObject)data["regions"];
            terms = (JObject)data["terms"];
            bank = (JObject)data["bank"];
            price = (int)data["price"];
        }

        /// <summary>
        /// 빠진 키를 ""로 채운다. 날짜가 "-2 14:05:31" 꼴이면 오늘부터 그 날수만큼 떨어진 날로 바꾼다
        /// </summary>
        static JObject Fill(JObject row, string[] keys, string dateKey)
        {
            foreach (string key in keys)
                if (row[key] == null) row[key] = "";
            string[] date = ((string)row[dateKey]).Split(' ');
            int days;
            if (date.Length == 2 && int.TryParse(date[0], out days))
                row[dateKey] = DateTime.Today.AddDays(days).ToString("yyyy-MM-dd") + " " + date[1];
            return row;
        }

        JObject BoardItem(string no)
        {
            return board.FirstOrDefault(b => (string)b["no"] == no);
        }

        #endregion

        #region 명령

        /// <summary>
        /// dbControl 에 따라 답한다
        /// </summary>
        JObject Control(Dictionary<string, string> f)
        {
            switch (Get(f, "dbControl"))
            {
                case "getNotice5": return Yes(new JArray(board.Take(5)));
                case "getBoardList": return Yes(new JArray(board));
                case "getTerms": return Yes(terms);
                case "getBankInfo": return Yes(bank);
                case "setMallDataCateListCnt": return Categories(f);
                case "setMallDataListCnt": return Sellers(f);
                case "getSmartstoreinfoData": return Stores(f);
                case "getLocationSi3": return Cities(f);
                case "getLocationSiGunGu3": return Districts(f);
                case "getLogin":
                case "getIdCheck":
                case "getEmailCheck":
                case "setCertPhone":
                case "setJoin":
                case "getFindId":
                case "getFindPw":
                case "setBankPay":
                    lock (users) return Account(Get(f, "dbControl"), f);
                default: return No("알 수 없는 요청입니다.");
            }
        }

        static JObject Yes(JToken data, string msg = "")
        {
            return new JObject { ["result"] = "Y", ["msg"] = msg, ["data"] = data };
        }

        static JObject No(string msg)
        {
            return new JObject { ["result"] = "N", ["msg"] = msg };
        }

        #endregion

        #region 판매자 (N샵, 옥션, 지마켓)

        /// <summary>
        /// 분류 목록 (word 가 있으면 그 마켓의 분류만)
        /// </summary>
        JObject Categories(Dictionary<string, string> f)
        {
            IEnumerable<JObject> rows = Match(sellers, Get(f, "keyword"), Get(f, "word"));
            return Yes(new JArray(rows.Select(r => (string)r["od_cate"]).Distinct().Select(c => new JObject { ["od_cate"] = c })));
        }

        /// <summary>
        /// pagenum 이 없으면 건수(total, maxpageno), 있으면 그 페이지의 행
        /// </summary>
        JObject Sellers(Dictionary<string, string> f)
        {
            IEnumerable<JObject> rows = sellers;
            foreach (string n in new[] { "", "2", "3" })
                rows = Match(rows, Get(f, "keyword" + n), Get(f, "word" + n));
            string sdate = Get(f, "SDATE"), edate = Get(f, "EDATE");
            rows = rows.Where(r => InDates((string)r["od_regdate"], sdate, edate));
            List<JObject> list = rows.ToList();

            int pagenum;
            if (!int.TryParse(Get(f, "pagenum"), out pagenum))
                return new JObject { ["result"] = "Y", ["msg"] = "", ["total"] = list.Count, ["maxpageno"] = (list.Count + PageSize - 1) / PageSize };
            return Yes(new JArray(list.Skip((pagenum - 1) * PageSize).Take(PageSize)));
        }

        /// <summary>
        /// column 이 od_mall 이면 word 를 포함하는 행, 아니면 word 와 같은 행 (word 가 비면 모두)
        /// </summary>
        static IEnumerable<JObject> Match(IEnumerable<JObject> rows, string column, string word)
        {
            if (column.Length == 0 || word.Length == 0) return rows;
            if (column == "od_mall") return rows.Where(r => ((string)r[column] ?? "").Contains(word));
            return rows.Where(r => (string)r[column] == word);
        }

        /// <summary>
        /// "yyyy-MM-dd ..." 의 날짜가 sdate~edate 안인지 (빈 쪽은 제한 없음)
        /// </summary>
        static bool InDates(string date, string sdate, string edate)
        {
            string day = date.Length >= 10 ? date.Substring(0, 10) : date;
            return (sdate.Length == 0 || string.CompareOrdinal(day, sdate) >= 0) && (edate.Length == 0 || string.CompareOrdinal(day, edate) <= 0);
        }

        #endregion

        #region 스마트스토어 (쿠팡 페이지, 통합 수집)

        /// <summary>
        /// 주소(addr 또는 si+gu), 이름 일부, 등록일로 거른 p 페이지. 빈 페이지면 "N"
        /// </summary>
        JObject Stores(Dictionary<string, string> f)
        {
            string addr = Canon(Get(f, "addr") + Get(f, "si") + Get(f, "gu")), name = Get(f, "name");
            string sdate = Get(f, "sregdate"), edate = Get(f, "eregdate");
            int p;
            if (!int.TryParse(Get(f, "p"), out p) || p < 1) p = 1;

            List<JObject> page = stores
                .Where(r => Canon((string)r["address"]).StartsWith(addr) && ((string)r["name"]).Contains(name) && InDates((string)r["c_regdate"], sdate, edate))
                .Skip((p - 1) * PageSize).Take(PageSize).ToList();
            // 빈 페이지도 빈 data[] 를 싣는다 (통합수집은 result 를 보지 않고 data 를 읽는다)
            return page.Count == 0 ? new JObject { ["result"] = "N", ["msg"] = "검색 결과가 없습니다.", ["data"] = new JArray() } : Yes(new JArray(page));
        }

        /// <summary>
        /// 공백을 빼고, 이름이 여럿인 시/도("강원특별자치도,강원도")는 첫 이름으로 맞춘다
        /// </summary>
        string Canon(string address)
        {
            string s = string.Concat(address.Where(c => !char.IsWhiteSpace(c)));
            foreach (JProperty region in regions.Properties())
            {
                string[] names = region.Name.Split(',', '.');
                foreach (string alias in names.Skip(1))
                    if (s.StartsWith(alias)) s = names[0] + s.Substring(alias.Length);
            }
            return s;
        }

        #endregion

        #region 지역

        /// <summary>
        /// 시/도 목록 (si 가 있으면 그것을 포함하는 것만)
        /// </summary>
        JObject Cities(Dictionary<string, string> f)
        {
            string si = Get(f, "si");
            return Yes(new JArray(regions.Properties().Where(r => r.Name.Contains(si)).Select(r => new JObject { ["si"] = r.Name })));
        }

        /// <summary>
        /// si 의 구/군 목록. 없는 시/도면 "N"
        /// </summary>
        JObject Districts(Dictionary<string, string> f)
        {
            string si = Get(f, "si");
            JProperty region = regions.Properties().FirstOrDefault(r => si.Length > 0 && r.Name.Split(',', '.').Contains(si));
            if (region == null) return No("해당 시/도가 없습니다.");
            return Yes(new JArray(region.Value.Select(g => new JObject { ["gungu"] = g })));
        }

        #endregion

        #region 회원 / 결제 (대용: 문자·메일은 콘솔로, 결제는 늘 미납)

        /// <summary>
        /// 회원과 결제 명령 (users 를 잠근 채로 부른다)
        /// </summary>
        JObject Account(string command, Dictionary<string, string> f)
        {
            string id = Get(f, "id"), name = Get(f, "name"), hp = Get(f, "hp"), email = Get(f, "email");
            User user;
            switch (command)
            {
                case "getLogin":
                    user = users.FirstOrDefault(u => u.id == id && u.pw == Get(f, "pw"));
                    if (user == null) return No("아이디 또는 비밀번호가 일치하지 않습니다.");
                    // 입금 확인이 없으므로 이용 기간은 가입한 순간에 끝나 있고 결제한 적도 없다
                    return Yes(new JObject { ["id"] = user.id, ["name"] = user.name, ["end_date"] = user.joined.ToString("yyyy-MM-dd HH:mm:ss"), ["is_first"] = "Y", ["price"] = price }, "로그인되었습니다.");

                case "getIdCheck":
                    if (id.Length == 0) return No("아이디를 입력해 주세요.");
                    return users.Any(u => u.id == id) ? Yes(false, "이미 사용 중인 아이디입니다.") : Yes(true, "사용할 수 있는 아이디입니다.");

                case "getEmailCheck":
                    if (email.Length == 0) return No("이메일을 입력해 주세요.");
                    return users.Any(u => u.email == email) ? Yes(false, "이미 사용 중인 이메일입니다.") : Yes(true, "사용할 수 있는 이메일입니다.");

                case "setCertPhone":
                    if (hp.Length == 0) return No("휴대폰 번호를 입력해 주세요.");
                    string code = random.Next(100000, 1000000).ToString();
                    Console.WriteLine("[SMS] {0} 인증번호 {1}", hp, code);
                    return Yes(code, "인증번호를 보냈습니다.");

                case "setJoin":
                    string pw = Get(f, "pw");
                    if (id.Length == 0 || pw.Length == 0 || name.Length == 0 || hp.Length == 0 || email.Length == 0) return No("모든 항목을 입력해 주세요.");
                    if (pw != Get(f, "pw2")) return No("비밀번호가 일치하지 않습니다.");
                    if (users.Any(u => u.id == id)) return No("이미 사용 중인 아이디입니다.");
                    if (users.Any(u => u.email == email)) return No("이미 사용 중인 이메일입니다.");
                    users.Add(new User { id = id, pw = pw, name = name, hp = hp, email = email, joined = DateTime.Now });
                    return Yes(null, "회원가입이 완료되었습니다.");

                case "getFindId":
                    user = users.FirstOrDefault(u => u.name == name && u.hp == hp);
                    return user == null ? No("일치하는 회원 정보가 없습니다.") : Yes(user.id, "회원님의 아이디는 " + user.id + " 입니다.");

                case "getFindPw":
                    user = users.FirstOrDefault(u => u.name == name && u.email == email && u.hp == hp);
                    if (user == null) return No("일치하는 회원 정보가 없습니다.");
                    user.pw = random.Next(10000000, 100000000).ToString();
                    Console.WriteLine("[메일] {0} 님({1})의 새 비밀번호: {2}", user.id, user.email, user.pw);
                    return Yes(null, "새 비밀번호를 이메일로 보냈습니다.");

                default: // setBankPay
                    if (!users.Any(u => u.id == id)) return No("회원 정보가 없습니다. 다시 로그인해 주세요.");
                    bankPays.Add(string.Format("{0:yyyy-MM-dd HH:mm:ss} {1} 입금자 {2} {3}개월 {4}원", DateTime.Now, id, name, Get(f, "month"), Get(f, "price")));
                    Console.WriteLine("[입금 신청] " + bankPays[bankPays.Count - 1]);
                    return Yes(null, "입금 신청이 접수되었습니다. 입금이 확인되면 그때부터 이용 기간이 시작됩니다.");
            }
        }

        #endregion
    }
}
