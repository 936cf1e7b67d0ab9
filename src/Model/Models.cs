/*
 * Plain data types for the program's screens and server replies. Page is the only observable one:
 * its setters raise PropertyChanged, so pager buttons redraw when changed. The result-row classes
 * are plain string holders. Gmarketinfo adds nothing to Auctioninfo, and CoupangNewinfo adds only
 * Date to Coupanginfo. RepData, BankInformation and BoardItemData are built by ApiHelper from the
 * server's JSON.
 */
namespace 오픈마켓판매자수집기.Model
{
    /// <summary>
    /// 콤보박스 항목
    /// </summary>
    public class Comboboxinfo
    {
        /// <summary>
        /// Only member, so each combo entry carries a single text value.
        /// </summary>
        public string item { get; set; }
    }

    /// <summary>
    /// 페이저 버튼 (숫자 버튼은 IDX 글자, 화살표 버튼은 Path 그림을 보인다)
    /// </summary>
    public class Page : ObservableObject
    {
        /// <summary>
        /// Each backing field starts at what a fresh button shows: empty text on a transparent
        /// background, with the text shown and the graphic hidden.
        /// </summary>
        string _IDX = "";
        string _BackColor = "Transparent";
        string _Visible1 = "Visible";
        string _Visible2 = "Hidden";
        string _Width = "Auto";
        string _Width1 = "0";
        string _Height1 = "0";
        string _Path = null;
        /// <summary>
        /// Four comma-separated values, in WPF Thickness order (left, top, right, bottom). The
        /// default draws no right edge.
        /// </summary>
        string _border = "1,1,0,1";

        /// <summary>
        /// Each setter raises PropertyChanged even when the value is unchanged. The name string
        /// must stay equal to the property name, or bound views stop updating.
        /// </summary>
        public string IDX { get { return _IDX; } set { _IDX = value; OnPropertyChanged("IDX"); } }
        public string BackColor { get { return _BackColor; } set { _BackColor = value; OnPropertyChanged("BackColor"); } }
        /// <summary>
        /// IDX 글자 표시
        /// </summary>
        public string Visible1 { get { return _Visible1; } set { _Visible1 = value; OnPropertyChanged("Visible1"); } }
        /// <summary>
        /// Path 그림 표시
        /// </summary>
        public string Visible2 { get { return _Visible2; } set { _Visible2 = value; OnPropertyChanged("Visible2"); } }
        public string Width { get { return _Width; } set { _Width = value; OnPropertyChanged("Width"); } }
        public string Width1 { get { return _Width1; } set { _Width1 = value; OnPropertyChanged("Width1"); } }
        public string Height1 { get { return _Height1; } set { _Height1 = value; OnPropertyChanged("Height1"); } }
        /// <summary>
        /// Null by default, so a button has no graphic until one is assigned.
        /// </summary>
        public string Path { get { return _Path; } set { _Path = value; OnPropertyChanged("Path"); } }
        public string border { get { return _border; } set { _border = value; OnPropertyChanged("border"); } }
    }

    /// <summary>
    /// 통합수집 행
    /// </summary>
    public class Totalinfo
    {
        /// <summary>
        /// 마켓 아이콘 그림 경로
        /// </summary>
        public string MarketIcon { get; set; }
        /// <summary>
        /// Plain auto-properties with no change notification. A row edited after it is bound will
        /// not refresh in the view.
        /// </summary>
        public string Type { get; set; }
        public string CompanyName { get; set; }
        public string CEO { get; set; }
        public string Cate { get; set; }
        public string URL { get; set; }
        public string Tel { get; set; }
        public string FAX { get; set; }
        public string Email { get; set; }
        public string WorkNum { get; set; }
        public string Addr { get; set; }
        public string WebNum { get; set; }
    }

    /// <summary>
    /// N샵 행
    /// </summary>
    public class NShopinfo
    {
        /// <summary>
        /// Counts, rank and date are all kept as strings, so any arithmetic or date comparison
        /// needs parsing first.
        /// </summary>
        public string Name { get; set; }
        public string Cate { get; set; }
        public string Corp { get; set; }
        public string URL { get; set; }
        public string ItemNum { get; set; }
        public string Rank { get; set; }
        public string CompanyName { get; set; }
        public string CEO { get; set; }
        public string Tel { get; set; }
        public string Addr { get; set; }
        public string Email { get; set; }
        public string WorkNum { get; set; }
        public string WebNum { get; set; }
        public string Date { get; set; }
    }

    /// <summary>
    /// 옥션 행
    /// </summary>
    public class Auctioninfo
    {
        /// <summary>
        /// Gmarketinfo inherits these eight fields unchanged.
        /// </summary>
        public string CompanyName { get; set; }
        public string CEO { get; set; }
        public string Cate { get; set; }
        public string URL { get; set; }
        public string Tel { get; set; }
        public string FAX { get; set; }
        public string Email { get; set; }
        public string Addr { get; set; }
    }

    /// <summary>
    /// 지마켓 행
    /// </summary>
    public class Gmarketinfo : Auctioninfo
    {
    }

    /// <summary>
    /// 쿠팡 행
    /// </summary>
    public class Coupanginfo
    {
        /// <summary>
        /// CoupangNewinfo extends these fields with Date.
        /// </summary>
        public string CompanyName { get; set; }
        public string CEO { get; set; }
        public string WorkNum { get; set; }
        public string WebNum { get; set; }
        public string Tel { get; set; }
        public string Email { get; set; }
        public string Addr { get; set; }
        public string URL { get; set; }
    }

    /// <summary>
    /// 쿠팡신규 행
    /// </summary>
    public class CoupangNewinfo : Coupanginfo
    {
        /// <summary>
        /// The only field CoupangNewinfo adds over Coupanginfo.
        /// </summary>
        public string Date { get; set; }
    }

    /// <summary>
    /// 서버 응답 (result "Y"/"N", message 는 사용자에게 보일 글, resultData 는 데이터)
    /// </summary>
    public class RepData
    {
        /// <summary>
        /// ApiHelper.ToRepData fills result from the reply's result key and message from its msg
        /// key. When no reply arrives, CheckFree substitutes result "N" with resultData false.
        /// </summary>
        public string result { get; set; }
        public string message { get; set; }
        /// <summary>
        /// The type depends on the call that built it: BankInformation, List&lt;BoardItemData&gt;
        /// or bool. Readers must cast to that type.
        /// </summary>
        public object resultData { get; set; }
    }

    /// <summary>
    /// 무통장 입금 계좌
    /// </summary>
    public class BankInformation
    {
        /// <summary>
        /// Filled by ToObject from the server's data object, so these names must match its JSON
        /// keys.
        /// </summary>
        public string bank_name { get; set; }
        public string account_number { get; set; }
        public string account_holder { get; set; }
        /// <summary>
        /// 카카오 링크 (웹 주소)
        /// </summary>
        public string qr { get; set; }
    }

    /// <summary>
    /// 공지사항 게시글
    /// </summary>
    public class BoardItemData
    {
        /// <summary>
        /// Deserialized from the notice list's JSON array. Names must match the server keys or the
        /// fields stay null.
        /// </summary>
        public string b_title { get; set; }
        public string b_regdate { get; set; }
        public string href { get; set; }
    }
}
