/*
 * Searches a remote seller database for newly registered sellers by region, name and
 * registration-date range, shows the matches 50 to a page with up to five numbered pager buttons,
 * charts them by province and saves them as a CSV file on the desktop. The constructor fills the
 * city combo box on a background thread, and choosing a city fetches its districts. The start
 * command runs the search on Module_Main.Tab6_thr. The search requests result pages one after
 * another until the service answers "N", filters each row, appends it to the static TempStore and
 * to the page collections in Allstores, and grows PageList as pages fill. Paging, charting and
 * saving all read those same collections afterwards, so they reflect whatever the last search
 * produced.
 */
using LiveCharts;
using LiveCharts.Defaults;
using LiveCharts.Helpers;
using LiveCharts.Wpf;
using Newtonsoft.Json.Linq;
using 오픈마켓판매자수집기.Helper;
using 오픈마켓판매자수집기.Model;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Web;
using System.Windows;
using System.Windows.Media;
using System.IO;

namespace 오픈마켓판매자수집기.ViewModel
{
    public class CoupangNewViewModel : ObservableObject, IPageViewModel
    {
        #region 필드
        MainWindowModel _mainWindowModel;
        /// <summary>
        /// Runs the city-list request started by the constructor, so construction returns without
        /// waiting for the service.
        /// </summary>
        System.Threading.Thread Back_Thr;
        /// <summary>
        /// Number of rows accepted by the current search. _cnt / 50 is the zero-based page a row
        /// lands on, so rows 0 to 49 go to page 1 and row 50 opens page 2. It is reset to 0 at each
        /// search start and is only changed inside dispatcher calls.
        /// </summary>
        int _cnt = 0;
        /// <summary>
        /// Static, so every instance of this view model shares it. It holds every accepted row of
        /// the last search in arrival order, across all pages; SaveExc exports it, and SearchCount
        /// is derived from its size.
        /// </summary>
        static public List<CoupangNewinfo> TempStore { get; set; } = new List<CoupangNewinfo>();
        #endregion

        #region 프로퍼티
        public string Name => "CoupangNewViewModel";

        /// <summary>
        /// "0" hides the chart column and "332" shows it; ChartOpenClose and the search start
        /// switch between the two.
        /// </summary>
        private string _ChartColumnWidth = "0";
        public string ChartColumnWidth
        {
            get { return _ChartColumnWidth; }
            set
            {
                _ChartColumnWidth = value;
                OnPropertyChanged("ChartColumnWidth");
            }
        }

        private bool _ChartCheckd = false;
        public bool ChartCheckd
        {
            get { return _ChartCheckd; }
            set
            {
                _ChartCheckd = value;
                OnPropertyChanged("ChartCheckd");
            }
        }

        private bool _TelChecked;
        public bool TelChecked
        {
            get { return _TelChecked; }
            set
            {
                _TelChecked = value;
                OnPropertyChanged("TelChecked");
            }
        }

        private bool _CorpChecked;
        public bool CorpChecked
        {
            get { return _CorpChecked; }
            set
            {
                _CorpChecked = value;
                OnPropertyChanged("CorpChecked");
            }
        }

        private string _SerachTitle = string.Empty;
        public string SerachTitle
        {
            get { return _SerachTitle; }
            set
            {
                _SerachTitle = value;
                OnPropertyChanged("SerachTitle");
            }
        }

        private int _SiComboboxIndex = 0;
        public int SiComboboxIndex
        {
            get { return _SiComboboxIndex; }
            set
            {
                _SiComboboxIndex = value;
                OnPropertyChanged("SiComboboxIndex");
            }
        }

        private int _GuComboboxIndex = 0;
        public int GuComboboxIndex
        {
            get { return _GuComboboxIndex; }
            set
            {
                _GuComboboxIndex = value;
                OnPropertyChanged("GuComboboxIndex");
            }
        }

        /// <summary>
        /// Both dates start two days before today, which DateSelected also treats as the latest
        /// allowed day. The field initializer bypasses the setter, so no check runs at
        /// construction.
        /// </summary>
        private string _SDate = System.DateTime.Now.AddDays(-2).ToString("yyyy-MM-dd");
        public string SDate
        {
            get { return _SDate; }
            set
            {
                _SDate = value;
                // The check runs before the change is announced. It may assign SDate again, to
                // EDate or to the latest allowed day, which re-enters this setter with the
                // corrected value before the outer call reaches OnPropertyChanged.
                DateSelected(SDate, "1");
                OnPropertyChanged("SDate");
            }
        }

        private string _EDate = System.DateTime.Now.AddDays(-2).ToString("yyyy-MM-dd");
        public string EDate
        {
            get { return _EDate; }
            set
            {
                _EDate = value;
                // As with SDate, the check runs first and may assign EDate again through this same
                // setter.
                DateSelected(EDate, "2");
                OnPropertyChanged("EDate");
            }
        }

        /// <summary>
        /// The rows on screen. During a search and when paging, the property is replaced by whole
        /// page collections from Allstores, so the grid follows the setter's notification rather
        /// than item changes alone.
        /// </summary>
        private ObservableCollection<CoupangNewinfo> _StoreList = new ObservableCollection<CoupangNewinfo>();
        public ObservableCollection<CoupangNewinfo> StoreList
        {
            get
            {
                return _StoreList;
            }
            set
            {
                _StoreList = value;
                OnPropertyChanged("StoreList");
            }
        }

        private ObservableCollection<Comboboxinfo> _SiComboboxList = new ObservableCollection<Comboboxinfo>();
        public ObservableCollection<Comboboxinfo> SiComboboxList
        {
            get
            {
                return _SiComboboxList;
            }
            set
            {
                _SiComboboxList = value;
                OnPropertyChanged("SiComboboxList");
            }
        }

        private ObservableCollection<Comboboxinfo> _GuComboboxList = new ObservableCollection<Comboboxinfo>();
        public ObservableCollection<Comboboxinfo> GuComboboxList
        {
            get
            {
                return _GuComboboxList;
            }
            set
            {
                _GuComboboxList = value;
                OnPropertyChanged("GuComboboxList");
            }
        }

        /// <summary>
        /// Pager buttons in a fixed layout: index 0 is "◀◀" and index 1 is "◀". The numbered
        /// buttons run from index 2 to Count - 3, and "▶" and "▶▶" are the last two. The current
        /// page is the button whose BackColor is "#eba903".
        /// </summary>
        private ObservableCollection<Page> _PageList = new ObservableCollection<Page>();
        public ObservableCollection<Page> PageList
        {
            get { return _PageList; }
            set
            {
                _PageList = value;
                OnPropertyChanged("PageList");
            }
        }

        /// <summary>
        /// One collection per page of 50 rows; page N's rows sit at index N - 1, which is how
        /// ChagePage turns a button's IDX into the list to show.
        /// </summary>
        public List<ObservableCollection<CoupangNewinfo>> Allstores = new List<ObservableCollection<CoupangNewinfo>>();

        private string _CompyNameWidth = "100";
        public string CompyNameWidth
        {
            get { return _CompyNameWidth; }
            set
            {
                _CompyNameWidth = value;
                OnPropertyChanged("CompyNameWidth");
            }
        }

        private string _CEOWidth = "80";
        public string CEOWidth
        {
            get { return _CEOWidth; }
            set
            {
                _CEOWidth = value;
                OnPropertyChanged("CEOWidth");
            }
        }

        private string _WorkNumWidth = "100";
        public string WorkNumWidth
        {
            get { return _WorkNumWidth; }
            set
            {
                _WorkNumWidth = value;
                OnPropertyChanged("WorkNumWidth");
            }
        }

        private string _WebNumWidth = "110";
        public string WebNumWidth
        {
            get { return _WebNumWidth; }
            set
            {
                _WebNumWidth = value;
                OnPropertyChanged("WebNumWidth");
            }
        }

        private string _TelWidth = "80";
        public string TelWidth
        {
            get { return _TelWidth; }
            set
            {
                _TelWidth = value;
                OnPropertyChanged("TelWidth");
            }
        }

        private string _EmailWidth = "80";
        public string EmailWidth
        {
            get { return _EmailWidth; }
            set
            {
                _EmailWidth = value;
                OnPropertyChanged("EmailWidth");
            }
        }

        private string _AddrWidth = "120";
        public string AddrWidth
        {
            get { return _AddrWidth; }
            set
            {
                _AddrWidth = value;
                OnPropertyChanged("AddrWidth");
            }
        }

        private string _URLWidth = "160";
        public string URLWidth
        {
            get { return _URLWidth; }
            set
            {
                _URLWidth = value;
                OnPropertyChanged("URLWidth");
            }
        }

        private string _DateWidth = "70";
        public string DateWidth
        {
            get { return _DateWidth; }
            set
            {
                _DateWidth = value;
                OnPropertyChanged("DateWidth");
            }
        }

        private bool _StartCheck;
        public bool StartCheck
        {
            get { return _StartCheck; }
            set
            {
                _StartCheck = value;
                OnPropertyChanged("StartCheck");
            }
        }

        private string _SearchStateText = string.Empty;
        public string SearchStateText
        {
            get { return _SearchStateText; }
            set
            {
                _SearchStateText = value;
                OnPropertyChanged("SearchStateText");
            }
        }

        /// <summary>
        /// Raw count as text; TotalSearchCount holds the same number formatted with thousands
        /// separators.
        /// </summary>
        private string _SearchCount = "0";
        public string SearchCount
        {
            get { return _SearchCount; }
            set
            {
                _SearchCount = value;
                OnPropertyChanged("SearchCount");
            }
        }

        private string _TotalSearchCount = "0";
        public string TotalSearchCount
        {
            get { return _TotalSearchCount; }
            set
            {
                _TotalSearchCount = value;
                OnPropertyChanged("TotalSearchCount");
            }
        }

        /// <summary>
        /// Starts at -1, meaning no selection. During a search it is moved to the last row of the
        /// shown page after each add.
        /// </summary>
        private int _SelIndex = -1;
        public int SelIndex
        {
            get { return _SelIndex; }
            set
            {
                _SelIndex = value;
                OnPropertyChanged("SelIndex");
            }
        }

        private string _SPage = "1";
        public string SPage
        {
            get { return _SPage; }
            set
            {
                _SPage = value;
                RaisePropertyChanged("SPage");
            }
        }

        private string _EPage = "1";
        public string EPage
        {
            get { return _EPage; }
            set
            {
                _EPage = value;
                RaisePropertyChanged("EPage");
            }
        }

        private string _ReCnt = "50";
        public string ReCnt
        {
            get { return _ReCnt; }
            set
            {
                _ReCnt = value;
                RaisePropertyChanged("ReCnt");
            }
        }

        private string _ReCntUD = "▲";
        public string ReCntUD
        {
            get { return _ReCntUD; }
            set
            {
                _ReCntUD = value;
                RaisePropertyChanged("ReCntUD");
            }
        }

        private string _StarUD = "▲";
        public string StarUD
        {
            get { return _StarUD; }
            set
            {
                _StarUD = value;
                RaisePropertyChanged("StarUD");
            }
        }

        /// <summary>
        /// Flips the arrow text between ▲ and ▼: "R" flips ReCntUD and "S" flips StarUD, and any
        /// other type changes neither.
        /// </summary>
        void UpDown(string Type)
        {
            if (Type == "R") {
                if (ReCntUD == "▲") ReCntUD = "▼";
                else ReCntUD = "▲";
            }

            if (Type == "S") {
                if (StarUD == "▲") StarUD = "▼";
                else StarUD = "▲";
            }
        }

        #endregion

        #region 차트용

        Dictionary<string, int> Product = new Dictionary<string, int>();

        private SeriesCollection _SeriesCollection = new SeriesCollection();

        public SeriesCollection SeriesCollection
        {
            get { return _SeriesCollection; }
            set { _SeriesCollection = value; RaisePropertyChanged("SeriesCollection"); }
        }

        /// <summary>
        /// ChartOpenClose assigns the province bar chart to SeriesCollection2, while
        /// SeriesCollection is only replaced by an empty collection there.
        /// </summary>
        private SeriesCollection _SeriesCollection2 = new SeriesCollection();

        public SeriesCollection SeriesCollection2
        {
            get { return _SeriesCollection2; }
            set { _SeriesCollection2 = value; RaisePropertyChanged("SeriesCollection2"); }
        }
        #endregion

        #region 커맨드 

        private System.Windows.Input.ICommand _StartCommand;
        public System.Windows.Input.ICommand StartCommand
        {
            get
            {
                // Each command is created on first read and then reused, as with the commands
                // below.
                if (_StartCommand == null) {
                    _StartCommand = new RelayCommand(
                       param => CoupangExe()
                   );
                }
                return _StartCommand;
            }
        }

        private System.Windows.Input.ICommand _StopCommand;
        public System.Windows.Input.ICommand StopCommand
        {
            get
            {
                if (_StopCommand == null) {
                    _StopCommand = new RelayCommand(
                       param => CoupangExeStop()
                   );
                }
                return _StopCommand;
            }
        }

        private System.Windows.Input.ICommand _GuComboboxCommand;
        public System.Windows.Input.ICommand GuComboboxCommand
        {
            get
            {
                if (_GuComboboxCommand == null) {
                    _GuComboboxCommand = new RelayCommand(
                       param => GuCombobox()
                   );
                }
                return _GuComboboxCommand;
            }
        }

        private System.Windows.Input.ICommand _ResetCommand;
        public System.Windows.Input.ICommand ResetCommand
        {
            get
            {
                if (_ResetCommand == null) {
                    // The lambda reads Module_Main.Tab6_thr and StoreList each time the command
                    // runs, so init gets the current search thread and the list on screen at that
                    // moment.
                    _ResetCommand = new RelayCommand(
                       param => init(Module_Main.Tab6_thr, StoreList)
                   );
                }
                return _ResetCommand;
            }
        }

        private System.Windows.Input.ICommand _SaveExcCommand;
        public System.Windows.Input.ICommand SaveExcCommand
        {
            get
            {
                if (_SaveExcCommand == null) {
                    _SaveExcCommand = new RelayCommand(
                       param => SaveExc()
                   );
                }
                return _SaveExcCommand;
            }
        }

        private System.Windows.Input.ICommand _ChangeCommand;
        public System.Windows.Input.ICommand ChangeCommand
        {
            get
            {
                if (_ChangeCommand == null) {
                    // The parameter is the pager Page that was clicked.
                    _ChangeCommand = new RelayCommand(
                       p => ChagePage(p)
                   );
                }
                return _ChangeCommand;
            }
        }

        private System.Windows.Input.ICommand _ChartMapCommand;
        public System.Windows.Input.ICommand ChartMapCommand
        {
            get
            {
                if (_ChartMapCommand == null) {
                    _ChartMapCommand = new RelayCommand(
                       param => ChartOpenClose()
                   );
                }
                return _ChartMapCommand;
            }
        }

        private System.Windows.Input.ICommand _GotolinkCommand;
        public System.Windows.Input.ICommand GotolinkCommand
        {
            get
            {
                if (_GotolinkCommand == null) {
                    // The parameter is the result row whose link was clicked.
                    _GotolinkCommand = new RelayCommand(
                       param => Golink(param)
                   );
                }
                return _GotolinkCommand;
            }
        }
        #endregion

        #region 생성자
        public CoupangNewViewModel(MainWindowModel mainWindowModel)
        {
            _mainWindowModel = mainWindowModel;
            ChartCheckd = false;
            // Until this thread finishes, SiComboboxList is empty, and CoupangExe treats an empty
            // list as a failed load.
            Back_Thr = new System.Threading.Thread(() => {
                List<string> li = SelectCateGory(string.Empty, "si");
                // A null list means the request returned nothing or threw; in that case neither
                // combo box gets any entry.
                if (li != null) {
                    // Sorted with the default string comparer. The "전체" (all) entries then go
                    // first, so index 0 of both lists is the choice that CoupangSearch turns into
                    // no region filter.
                    li.Sort();
                    // The bound combo lists are filled on the UI thread.
                    Module_Main._MainWindow.Dispatcher.Invoke(() => {
                        Comboboxinfo temp1 = new Comboboxinfo();
                        temp1.item = "전체";
                        SiComboboxList.Add(temp1);
                        Comboboxinfo temp2 = new Comboboxinfo();
                        temp2.item = "전체";
                        GuComboboxList.Add(temp2);
                        foreach (var buff in li) {
                            // Empty names from the service are skipped, so no blank choice
                            // appears.
                            if (buff.ToString().Equals(string.Empty)) continue;
                            Comboboxinfo temp = new Comboboxinfo();
                            temp.item = buff;
                            SiComboboxList.Add(temp);
                        }
                    });
                }
            });
            Back_Thr.IsBackground = true;
            Back_Thr.Start();
        }
        #endregion

        #region 스토어 명령

        /// <summary>
        /// The grid is taken as 82% of the window, and the nine columns share 95% of that. For a
        /// 1000-pixel window the grid is 820, the company column 820 × 0.11 = 90.2 and the URL
        /// column 820 × 0.17 = 139.4. Widths are stored as strings for binding.
        /// </summary>
        public void SizeChange()
        {
            double _ActualWidth = Module_Main._MainWindow.ActualWidth ;
            double _GridWidth = _ActualWidth * 0.82;
            CompyNameWidth = (_GridWidth * 0.11).ToString();
            CEOWidth = (_GridWidth * 0.08).ToString();
            WorkNumWidth = (_GridWidth * 0.11).ToString();
            WebNumWidth = (_GridWidth * 0.12).ToString();
            TelWidth = (_GridWidth * 0.08).ToString();
            EmailWidth = (_GridWidth * 0.08).ToString();
            AddrWidth = (_GridWidth * 0.13).ToString();
            URLWidth = (_GridWidth * 0.17).ToString();
            DateWidth = (_GridWidth * 0.07).ToString();
        }

        /// <summary>
        /// Opens the row's URL only when TryGetWebUri accepts it as http or https. Any exception is
        /// caught and ignored. That includes a parameter that is not a CoupangNewinfo, which leaves
        /// item null.
        /// </summary>
        protected void Golink(object p)
        {
            if (p == null) return;
            CoupangNewinfo item = p as CoupangNewinfo;
            try {
                Uri siteUri;
                if (!TryGetWebUri(item.URL, out siteUri)) return;
                // The normalized AbsoluteUri is started, not the raw text stored in the row.
                Process.Start(siteUri.AbsoluteUri);
            } catch {

            }
        }

        private static bool TryGetWebUri(string value, out Uri uri)
        {
            uri = null;
            if (string.IsNullOrWhiteSpace(value)) return false;
            string text = value.Trim();
            if (!Uri.TryCreate(text, UriKind.Absolute, out uri)) {
                if (!Uri.TryCreate("http://" + text, UriKind.Absolute, out uri)) return false;
            }
            return uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps;
        }

        /// <summary>
        /// 쿠팡 신규 셀러 시작 버튼 명령
        /// </summary>
        void CoupangExe()
        {
            // The city list is not loaded (yet, or its request failed), so there is no region to read.
            if (SiComboboxList.Count == 0) { Module_Main.ShowMessageBox(null, "서버로부터 응답을 받던중 실패를 하였습니다. 잠시후 다시시도해주세요."); return; }
            // Existing rows are replaced only after the user confirms. Answering no leaves them in
            // place and returns.
            if (StoreList.Count > 0) {
                Module_Main.ShowMessageBoxYesNo(null, "기존 데이터가 초기화 됩니다.\r초기화 하시겠습니까?");
                if (Module_Main.MessageBox) {
                    // The shared answer flag is cleared so a later dialog does not read this yes.
                    Module_Main.MessageBox = false;
                    // IsWorking blocks a second search from starting while one is running.
                    if (Module_Main.IsWorking((int)THREAD_STATE.Working)) return;
                    Module_Main.Tab6_thr = new System.Threading.Thread(() => {
                        // The combo selections, dates and title are read inside the new thread, so
                        // the search uses their values when the thread runs.
                        CoupangSearch(SiComboboxList[SiComboboxIndex].item.ToString(), GuComboboxList[GuComboboxIndex].item.ToString(), SDate, EDate, SerachTitle);
                    });
                    Module_Main.Tab6_thr.IsBackground = true;
                    Module_Main.Tab6_thr.Start();
                }
                return;
            }
            // With no rows on screen, the search starts without asking.
            if (Module_Main.IsWorking((int)THREAD_STATE.Working)) return;
            Module_Main.Tab6_thr = new System.Threading.Thread(() => {
                CoupangSearch(SiComboboxList[SiComboboxIndex].item.ToString(), GuComboboxList[GuComboboxIndex].item.ToString(), SDate, EDate, SerachTitle);
            });
            Module_Main.Tab6_thr.IsBackground = true;
            Module_Main.Tab6_thr.Start();

        }

        /// <summary>
        /// 쿠팡 신규 셀러 중지 버튼 명령
        /// </summary>
        void CoupangExeStop()
        {
            // Does nothing when no search thread is alive.
            if (Module_Main.Tab6_thr != null && Module_Main.Tab6_thr.IsAlive) {
                Module_Main.ShowMessageBoxYesNo(null, "[쿠팡신규]탭 추출중지 하겠습니까?");
                if (!Module_Main.MessageBox) return;
                // Abort raises ThreadAbortException in CoupangSearch, whose catch clears
                // StartCheck and SearchStateText without a message. Join waits for that catch to
                // finish, so the stop text set next is not overwritten by it.
                Module_Main.Tab6_thr.Abort();
                Module_Main.Tab6_thr.Join();
                StartCheck = false;
                SearchStateText = "※ 추출중지";
                return;
            }
        }
        #endregion                                                                                                      

        #region 동작 메소드


        /// <summary>
        /// 쿠팡 신규 셀러 데이터 가져오기
        /// </summary>
        void CoupangSearch(string SI, string gungu, string sdate, string edate, string SearchTitle)
        {
            // p is the service's result page, starting at 1 and increased after each batch. It is
            // independent of the 50-row pages shown in the grid.
            int p = 1;
            // The placeholder and "전체" choices become empty strings, which leave that part of the
            // address out of the request.
            if (SI.Equals("시/도") || SI.Equals("전체")) SI = string.Empty;
            if (gungu.Equals("구/군") || gungu.Equals("전체")) gungu = string.Empty;
            SearchStateText = "※ 추출중";
            TotalSearchCount = "0";
            SP = -1; EP = -1; RCnt = -1; StarC = -1d;
            _cnt = 0;
            // LastPage stays -1 until a second page is created, so a search with 50 rows or fewer
            // ends with LastPage still -1.
            LastPage = -1;

            // The old results are dropped and the pager is rebuilt with only its four arrow
            // buttons, on the UI thread because the grid and pager are bound to these collections.
            // StoreList gets a fresh collection that is not in Allstores, and page 1's rows are
            // added to both.
            Module_Main._MainWindow.Dispatcher.Invoke(() => {
                StoreList.Clear();
                TempStore.Clear();
                PageList = new ObservableCollection<Page>();
                Allstores = new List<ObservableCollection<CoupangNewinfo>>();
                StoreList = new ObservableCollection<CoupangNewinfo>();
                Product.Clear();
                ChartColumnWidth = "0";
                Page First_Button = new Page();
                First_Button.Visible1 = "Hidden";
                First_Button.Visible2 = "Visible";
                First_Button.Width = "0";
                First_Button.Width1 = "Auto";
                First_Button.Height1 = "Auto";
                First_Button.Path = "/Resources/Ico_fast_arrow_left.png";
                First_Button.IDX = "◀◀";
                PageList.Add(First_Button);
                Page Left_Button = new Page();
                Left_Button.IDX = "◀";
                Left_Button.Visible1 = "Hidden";
                Left_Button.Visible2 = "Visible";
                Left_Button.Width = "0";
                Left_Button.Width1 = "5";
                Left_Button.Height1 = "10";
                Left_Button.Path = "/Resources/pager_left_left.png";
                PageList.Add(Left_Button);
                Page Right_Button = new Page();
                Right_Button.IDX = "▶";
                Right_Button.Visible1 = "Hidden";
                Right_Button.Visible2 = "Visible";
                Right_Button.Width = "0";
                Right_Button.Width1 = "5";
                Right_Button.Height1 = "10";
                Right_Button.Path = "/Resources/pager_left_lright.png";
                PageList.Add(Right_Button);
                Page Last_Button = new Page();
                Last_Button.IDX = "▶▶";
                Last_Button.Visible1 = "Hidden";
                Last_Button.Visible2 = "Visible";
                Last_Button.Width = "0";
                Last_Button.Width1 = "Auto";
                Last_Button.Height1 = "Auto";
                Last_Button.Path = "/Resources/Ico_fast_arrow_right.png";
                Last_Button.border = "1,1,1,1";
                PageList.Add(Last_Button);
            });

            // _cnt was just set to 0 and PageList was just rebuilt, so this always adds the empty
            // collection for page 1. It also adds button "1", highlighted, at index 2 between the
            // two arrow pairs.
            if (_cnt == 0) {
                Module_Main._MainWindow.Dispatcher.Invoke(() => {
                    if (!PageList.Any(x => x.IDX == "1")) {
                        Page Buff_Page2 = new Page();
                        Buff_Page2.BackColor = "#eba903";
                        Buff_Page2.IDX = ((_cnt / 50) + 1).ToString();
                        Allstores.Add(new ObservableCollection<CoupangNewinfo>());
                        PageList.Insert(PageList.Count - 2, Buff_Page2);
                    }
                });
            }
            try {
                string key = string.Empty;
                // The title is sent only when it has non-blank text, and it is sent untrimmed.
                if (!string.IsNullOrEmpty(SearchTitle.Trim())) key = SearchTitle;
                while (true) {
                    Dictionary<string, string> postEle = new Dictionary<string, string>(){
                    { "dbControl" , "getSmartstoreinfoData"},
                    { "addr", HttpUtility.UrlEncode(SI)+HttpUtility.UrlEncode(gungu) },
                    { "name", HttpUtility.UrlEncode(key) },
                    { "sregdate", System.DateTime.Parse(sdate).ToString("yyyy-MM-dd") },
                    { "eregdate", System.DateTime.Parse(edate).ToString("yyyy-MM-dd") },
                    { "p", p.ToString() }
                };
                    // Each request asks the service for the next result page, with the address and
                    // name URL-encoded. The dates are the parameters taken when the search
                    // started, so every page asks for the same range.
                    string json = Model.WebControllor.POST(postEle, "http://sellerdb.example/lib/control.siso", null, null, System.Text.Encoding.UTF8);
                    JObject obj = JObject.Parse(json);
                    // "N" marks the end of the results. If nothing is on screen by then, the
                    // search reports no results and returns without the completion message;
                    // otherwise the loop ends normally.
                    if (obj["result"].ToString().Equals("N")) {
                        if ((StoreList.Count) < 1) {
                            Module_Main.ShowMessageBox(null, "검색 결과가 없습니다.", null, null);
                            SearchStateText = string.Empty;
                            StartCheck = false;
                            return;
                        }
                        break;
                    }
                    foreach (var item in obj["data"]) {
                        // 상호명이 없고 대표자 명도 없는것은 건너뜁니다.
                        if (item["name"].ToString().Equals(string.Empty) && item["ceo"].ToString().Equals(string.Empty)) continue;
                        // The corporation filter keeps a row only when its name contains "(주)", "㈜" or
                        // "주식회사".
                        if (CorpChecked) {
                            if (!item["name"].ToString().Contains("(주)") && !item["name"].ToString().Contains("㈜") && !item["name"].ToString().Contains("주식회사")) {
                                continue;
                            }
                        }
                        // The mobile filter keeps a row only when tel begins with 010, 011 or 017.
                        if (TelChecked) {
                            if (!item["tel"].ToString().StartsWith("010") && !item["tel"].ToString().StartsWith("011")
                                 && !item["tel"].ToString().StartsWith("017")) {
                                continue;
                            }
                        }
                            // Blank text fields are stored as "-" through StrToHighpon, while the
                            // address and URL are stored exactly as received.
                            CoupangNewinfo buff = new CoupangNewinfo();

                        //상호
                        buff.CompanyName = StrToHighpon(item["name"].ToString());

                        //대표자명
                        buff.CEO = StrToHighpon(item["ceo"].ToString());

                        //사업자번호
                        buff.WorkNum = StrToHighpon(item["bcode"].ToString());

                        //통신판매업번호
                        buff.WebNum = StrToHighpon(item["bcoden"].ToString());

                        //유선번호
                        buff.Tel = StrToHighpon(item["tel"].ToString());

                        //이메일
                        buff.Email = StrToHighpon(item["mail"].ToString());

                        //주소
                        buff.Addr = item["address"].ToString();

                        //URL
                        buff.URL = item["site"].ToString();

                        //최초등록일
                        DateTime createdate = Convert.ToDateTime(StringHelper.strSplit(item["c_regdate"].ToString(), " ")[0]);
                        // Only the first piece that StringHelper.strSplit returns for a space
                        // separator is parsed. A value that does not parse throws and ends the
                        // search through the catch below. The date is shown with a two-digit year.
                        buff.Date = createdate.ToString("yy-MM-dd");

                        // The count is taken before the row is added on the UI thread, so
                        // TempStore.Count + 1 includes this row. With 1234 rows, TotalSearchCount
                        // shows "1,234".
                        SearchCount = (TempStore.Count + 1).ToString();
                        TotalSearchCount = string.Format("{0:#,0}", int.Parse(SearchCount));
                        
                            // Invoke blocks the search thread until the UI thread has added the
                            // row, so _cnt is current before the next row is read.
                            Module_Main._MainWindow.Dispatcher.Invoke(() => {
                                TempStore.Add(buff);
                                // Rows 0 to 49 also go into the fresh StoreList made at the start,
                                // which is what the grid shows while page 1 fills.
                                if (_cnt / 50 == 0)
                                    StoreList.Add(buff);
                                // A row starts a new page when its page index has no collection
                                // yet. Row 50 gives 50 / 50 = 1 while Allstores.Count is 1, so
                                // page 2 is created. Its button is highlighted, the previous last
                                // button is cleared, LastPage becomes 2, and the grid switches to
                                // the new page.
                                if ((_cnt / 50) >= Allstores.Count) {
                                    Allstores.Add(new ObservableCollection<CoupangNewinfo>());
                                    Page Buff_Page = new Page();
                                    Buff_Page.IDX = ((_cnt / 50) + 1).ToString();
                                    Buff_Page.BackColor = "#eba903";
                                    LastPage = ((_cnt / 50) + 1);
                                    // At most five numbered buttons are shown. From page 6 on, the
                                    // lowest numbered button at index 2 is removed first, so
                                    // creating page 6 turns buttons 1–5 into 2–6.
                                    if (((_cnt / 50) + 1) <= 5) {
                                        PageList[PageList.Count - 3].BackColor = "TranParent";
                                        PageList.Insert(PageList.Count - 2, Buff_Page);
                                        StoreList = Allstores[Allstores.Count - 1];
                                    } else {
                                        PageList[PageList.Count - 3].BackColor = "TranParent";
                                        PageList.RemoveAt(2);
                                        PageList.Insert(PageList.Count - 2, Buff_Page);
                                        StoreList = Allstores[Allstores.Count - 1];
                                    }
                                }
                                // Every row, including page 1's, goes into its page collection in
                                // Allstores.
                                Allstores[_cnt / 50].Add(buff);
                                _cnt++;
                            });
                            Module_Main._MainWindow.Dispatcher.Invoke(() => {
                                // Selects the last row of the shown page, which is the row just
                                // added while the grid shows the page being filled.
                                SelIndex = StoreList.Count - 1;
                            });
                    }
                    // Moves to the next service page; the loop ends only at an "N" result or an
                    // exception.
                    p++;
                }
                Module_Main.ShowMessageBox(null, "검색이 완료되었습니다.", null, null);
                SearchStateText = "※ 추출완료";
                StartCheck = false;
            } catch (Exception e) {
                StartCheck = false;
                SearchStateText = string.Empty;
                if (!(e is System.Threading.ThreadAbortException)) Module_Main.ShowMessageBox(null, "서버로부터 응답을 받던중 실패를 하였습니다. 잠시후 다시시도해주세요.");
            }
        }

        /// <summary>
        /// Returns "-" for empty or whitespace-only text, and the original text, untrimmed,
        /// otherwise.
        /// </summary>
        string StrToHighpon(string str)
        {
            string resulter = str;
            if (resulter.Trim().Equals(string.Empty)) resulter = "-";
            return resulter;
        }

        /// <summary>
        /// Inserts hyphens into a number that has none, chosen by its trimmed length. 11 characters
        /// split 3-4-4, 10 starting with "02" split 2-4-4, other 10-character numbers split 3-3-4,
        /// and 9 split 2-3-4; "1234567890" becomes "123-456-7890". Text with a hyphen, or of any
        /// other length, comes back trimmed and otherwise unchanged.
        /// </summary>
        private string check_num(string num)
        {
            string ReturnData = string.Empty;
            ReturnData = num.Trim();
            try {
                if (!num.Contains('-')) {
                    if (ReturnData.Length == 11)
                        ReturnData = ReturnData.Substring(0, 3) + "-" + ReturnData.Substring(3, 4) + "-" + ReturnData.Substring(7);
                    else if (ReturnData.Length == 10 && ReturnData.StartsWith("02"))
                        ReturnData = ReturnData.Substring(0, 2) + "-" + ReturnData.Substring(2, 4) + "-" + ReturnData.Substring(6);
                    else if (ReturnData.Length == 10)
                        ReturnData = ReturnData.Substring(0, 3) + "-" + ReturnData.Substring(3, 3) + "-" + ReturnData.Substring(6);
                    else if (ReturnData.Length == 9)
                        ReturnData = ReturnData.Substring(0, 2) + "-" + ReturnData.Substring(2, 3) + "-" + ReturnData.Substring(5);
                }
                return ReturnData;
            } catch {
                return ReturnData;
            }
        }

        /// <summary>
        /// These four are set to -1 at the start of every search.
        /// </summary>
        int SP = -1;
        int EP = -1;
        int RCnt = -1;
        double StarC = -1;

        //차트
        private void ChartOpenClose()
        {
            // When checked, widens the chart column and rebuilds the province chart from every row
            // of every page. When unchecked, it only hides the column and leaves the series as
            // they were.
            if (ChartCheckd) {
                ChartColumnWidth = "332";
                SeriesCollection = new SeriesCollection();
                SeriesCollection2 = new SeriesCollection();
                try {

                    SeriesCollection S2 = new SeriesCollection();
                    List<CoupangNewinfo> temp = new List<CoupangNewinfo>();
                    foreach (ObservableCollection<CoupangNewinfo> coll in Allstores) {
                        foreach (CoupangNewinfo buff in coll)
                            temp.Add(buff);
                    }

                    // The region is the first space-separated word of each address. Only words
                    // containing 시 or 도 are counted, so a row whose address has neither in its
                    // first word, such as "-", stays out of the chart.
                    var distinctCategories = temp.Select(_Tmp => _Tmp.Addr.Split(' ')[0].Trim()).Distinct();
                    Dictionary<string, int> ResultSortDic = new Dictionary<string, int>();
                    foreach (string Cate in distinctCategories) {
                        if (Cate.IndexOf("시") != -1 || Cate.IndexOf("도") != -1) {
                            int arcount = temp.Where(C => Cate == C.Addr.Split(' ')[0].Trim()).Count();
                            // Long province and city names are shortened for the bar labels, for
                            // example "경기도" to "경기" and "부산광역시" to "부산".
                            string label = Cate.Replace("서울특별시", "서울").Replace("서울시", "서울").Replace("충청북도", "충북").Replace("충청남도", "충남").Replace("경상남도", "경남").Replace("경상북도", "경북").Replace("전라북도", "전북").Replace("전라남도", "전남").Replace("울산광역시", "울산").Replace("부산광역시", "부산").Replace("인천광역시", "인천").Replace("대구광역시", "대구").Replace("대전광역시", "대전")
                                 .Replace("광주광역시", "광주").Replace("세종특별자치시", "세종").Replace("제주특별자치도", "제주").Replace("춘천시", "춘천").Replace("수원시", "수원")
                                 .Replace("경기도", "경기").Replace("강원도", "강원").Replace("성남시", "성남").Replace("안양시", "안양").Replace("안산시", "안산").Replace("용인시", "용인");
                            // Two spellings can shorten to the same label, such as "서울특별시" and
                            // "서울시". The second one's count is added to the first.
                            if (ResultSortDic.ContainsKey(label)) { ResultSortDic[label] += arcount; continue; }
                            ResultSortDic.Add(label, arcount);
                        }
                    }
                    int j = 0;
                    int sum = 0;
                    // Bars are made in descending count order. The five largest regions get their
                    // own bars and the rest are summed. With counts 40, 30, 10, 8, 5, 3 and 2, the
                    // first five get bars and 기타 gets 3 + 2 = 5.
                    foreach (var item in ResultSortDic.OrderByDescending(key => key.Value)) {
                        if (j < 5) {
                            Module_Main._MainWindow.Dispatcher.Invoke(() => {
                                // Each bar's label is the region followed by its count in
                                // brackets, for example "서울(40)".
                                S2.Add(new RowSeries {
                                    Title = item.Key,
                                    Values = new ChartValues<ObservableValue> { new ObservableValue(item.Value) },
                                    LabelPoint = chartPoint => string.Format("{1}({0})", chartPoint.X, item.Key),
                                    DataLabels = true,
                                    FontWeight = FontWeights.Regular,
                                    StrokeThickness = 0,
                                    Stroke = null,
                                    RowPadding = 15,
                                    Foreground = new SolidColorBrush((Color)System.Windows.Media.ColorConverter.ConvertFromString("#FFFFFF"))
                                });
                            });
                        } else {
                            sum += item.Value;
                        }
                        j++;

                    }
                    // The 기타 bar is always added, with a value of 0 when there are five regions or
                    // fewer.
                    Module_Main._MainWindow.Dispatcher.Invoke(() => {
                        S2.Add(new RowSeries {
                            Title = "기타",
                            Values = new ChartValues<ObservableValue> { new ObservableValue(sum) },
                            LabelPoint = chartPoint => string.Format("기타({0})", chartPoint.X),
                            DataLabels = true,
                            FontWeight = FontWeights.Regular,
                            StrokeThickness = 0,
                            Stroke = null,
                            RowPadding = 15,
                            Foreground = new SolidColorBrush((Color)System.Windows.Media.ColorConverter.ConvertFromString("#FFFFFF"))
                        });
                    });
                    // Only SeriesCollection2 receives the bars; SeriesCollection stays the empty
                    // collection made above.
                    SeriesCollection2 = S2;

                } catch (Exception ex) {
                    // Any failure while building the chart shows the full exception text; the
                    // column stays widened.
                    MessageBox.Show(ex.ToString());
                }
            } else if (ChartCheckd == false) {
                ChartColumnWidth = "0";
            }
        }


        /// <summary>
        /// Posts the location query and collects the retkeyword field of each data item into a list
        /// without duplicates, in first-seen order. A field holding several names separated by
        /// commas, or else by periods, is split and each part added. Returns null when the response
        /// is empty or anything throws, after showing the exception text. Returns an empty list
        /// when there is no data array.
        /// </summary>
        List<string> SelectCateGory(string keyword, string retkeyword)
        {
            try {
                List<string> resultList = new List<string>();

                Dictionary<string, string> postEle = new Dictionary<string, string>();
                postEle.Add("dbControl", "getLocationSi3");
                // The constructor passes an empty keyword here to get every city.
                postEle.Add("si", HttpUtility.HtmlEncode(keyword));
                string json = Model.WebControllor.POST(postEle, "http://region-api.example/lib/control.siso", null, null, System.Text.Encoding.Default);
                if (json.Equals(string.Empty)) return null;
                JObject obj = JObject.Parse(json);
                if (obj["data"] != null) {
                    foreach (var item in obj["data"]) {
                        if (item[retkeyword].ToString().Contains(",")) {
                            string[] arr = item[retkeyword].ToString().Split(',');
                            foreach (var text in arr) {
                                if (!resultList.Contains(text)) {
                                    resultList.Add(text);
                                }
                            }
                        } else if (item[retkeyword].ToString().Contains(".")) {
                            string[] arr = item[retkeyword].ToString().Split('.');
                            foreach (var text in arr)
                                if (!resultList.Contains(text)) resultList.Add(text);
                        } else {
                            if (!resultList.Contains(item[retkeyword].ToString())) resultList.Add(item[retkeyword].ToString());
                        }
                    }
                }
                return resultList;
            } catch (Exception ex) {
                MessageBox.Show(ex.ToString());
                return null;
            }
        }

        /// <summary>
        /// Rebuilds the district list for the chosen city and always leaves "전체" selected at index
        /// 0. For "전체" it stops after that; otherwise it asks the service for the city's districts.
        /// </summary>
        void GuCombobox()
        {
            string si = SiComboboxList[SiComboboxIndex].item;
            if (si.Equals("전체")) {
                si = string.Empty;
                GuComboboxList.Clear();
                Comboboxinfo all = new Comboboxinfo();
                all.item = "전체";
                GuComboboxList.Add(all);
                GuComboboxIndex = 0;
            }
            // si is empty when "전체" was chosen or the city item itself is empty, and then no
            // request is made.
            if (si.Equals(string.Empty)) return;
            GuComboboxList.Clear();
            Comboboxinfo All = new Comboboxinfo();
            All.item = "전체";
            GuComboboxList.Add(All);
            GuComboboxIndex = 0;

            Dictionary<string, string> POSTresultList = new Dictionary<string, string>();
            System.Text.Encoding utf8 = System.Text.Encoding.UTF8;
            byte[] binary_data = utf8.GetBytes(si);//UTF-8형식의 바이너리 데이터로 변환합니다.
            string ResultString = "";
            // Percent-encodes the UTF-8 bytes by hand: each byte becomes "%" and its uppercase hex
            // value. Hangul syllables encode to bytes of 0x80 or more, so each byte yields two hex
            // digits; a byte 0xEC gives "%EC".
            foreach(byte b in binary_data) ResultString += "%" + String.Format("{0:X}", b);

            Dictionary<string, string> postEle = new Dictionary<string, string>(){
                    { "dbControl" , "getLocationSiGunGu3"},
                    { "si", ResultString}
                };
            string json = Model.WebControllor.POST(postEle, "http://region-api.example/lib/control.siso", null, null, System.Text.Encoding.UTF8);
            // A failed request comes back empty and leaves the list with just "전체".
            if (string.IsNullOrEmpty(json)) return;
            JObject obj = JObject.Parse(json);

            // "N" means no districts, so the list keeps only "전체".
            if (obj["result"].ToString().Equals("N")) {
                return;
            }

            foreach (var item in obj["data"]) {
                // POSTresultList serves only as a set of names already added, so each district
                // appears once.
                if (!POSTresultList.ContainsKey(item["gungu"].ToString())) {
                    // The first district name containing "광역시" ends the method, keeping any
                    // districts added before it.
                    if (item["gungu"].ToString().Contains("광역시")) return;
                    if (!GuComboboxList.Contains(All)) GuComboboxList.Add(All);
                    Comboboxinfo temp = new Comboboxinfo();
                    temp.item = item["gungu"].ToString();
                    GuComboboxList.Add(temp);
                    POSTresultList.Add(item["gungu"].ToString(), "0");
                }
            }
        }

        /// <summary>
        /// Number of the highest page created by the current search, or -1 before a second page
        /// exists. ChagePage uses it to bound the first-page and last-page jumps.
        /// </summary>
        int LastPage = -1;
        string Work_Delay = "";
        /// <summary>
        /// 쿠팡 신규 셀러 초기화 버튼
        /// </summary>
        void init(System.Threading.Thread thr, ObservableCollection<CoupangNewinfo> lv)
        {
            // Asks for confirmation only when the list passed in has rows; with none, it just
            // reports that there is nothing to reset.
            if (lv.Count > 0) {
                Module_Main.ShowMessageBoxYesNo(null, "현재 페이지를 초기화 하겠습니까?");
                if (Module_Main.MessageBox) {
                    // A running search is aborted first, so it does not add rows to the
                    // collections cleared below.
                    if (thr != null && thr.IsAlive) thr.Abort();
                    SiComboboxIndex = 0;
                    GuComboboxIndex = 0;
                    // EDate is reset before SDate. EDate becomes the latest allowed day, which
                    // never precedes the current SDate, and SDate equal to it then passes both
                    // checks. The other order would compare the new SDate against the old EDate
                    // and could show the start-after-end message.
                    EDate = System.DateTime.Now.AddDays(-2).ToString("yyyy-MM-dd");
                    SDate = System.DateTime.Now.AddDays(-2).ToString("yyyy-MM-dd");
                    lv.Clear();
                    TempStore.Clear();
                    // PageList becomes empty, so the pager shows no buttons until the next search
                    // rebuilds it.
                    PageList = new ObservableCollection<Page>();
                    Allstores = new List<ObservableCollection<CoupangNewinfo>>();
                    StoreList = new ObservableCollection<CoupangNewinfo>();
                    Product.Clear();
                    SerachTitle = string.Empty;
                    CorpChecked = false;
                    TelChecked = false;
                    SearchStateText = string.Empty;
                    TotalSearchCount = "0";
                    ChartColumnWidth = "0";
                    ChartCheckd = false;
                    Module_Main.MessageBox = false;
                }
            } else Module_Main.ShowMessageBox(null, "초기화 할 데이터가 없습니다");
        }

        /// <summary>
        /// 쿠팡 신규 셀러 엑셀 저장 버튼
        /// </summary>
        void SaveExc()
        { 
            try
            {
                // TempStore holds every page's rows, so the export covers the whole search, not
                // only the page on screen.
                if (TempStore.Count < 1)
                {
                    Module_Main.ShowMessageBox(null, "저장할 항목이 없습니다.");
                    return;
                }
                string json = "[";
                foreach(CoupangNewinfo buff in TempStore)
                {
                    if(json != "[")
                    {
                        json += ",";
                    }

                    json += "{\"companyname\":\"" + buff.CompanyName.ToString().Replace(',', ' ').Trim() 
                                  + "\",\"ceo\":\"" + buff.CEO.ToString().Replace(',', '|').Trim() 
                                  + "\",\"worknum\":\"" + buff.WorkNum.ToString()
                                  + "\",\"webnum\":\"" + buff.WebNum.ToString()
                                  + "\",\"tel\":\"" + buff.Tel.ToString()
                                  + "\",\"email\":\"" + buff.Email.ToString()
                                  + "\",\"addr\":\"" + buff.Addr.ToString().Replace(',', ' ').Trim() 
                                  + "\",\"url\":\"" + buff.URL.ToString()
                                  + "\",\"url\":\"" + buff.Date.ToString()
                                  +"\"}";
                    }

                json += "]";

                // The file name holds a timestamp and the row count, so saves of the same rows
                // within the same second overwrite each other.
                Excel(TempStore.ToList(), "[오픈마켓 판매자 수집기_쿠팡신규_" + System.DateTime.Now.ToString("yyyyMMddHHmmss").Replace('.', ' ').Replace(':', ' ') + "] " + TempStore.Count.ToString() + "개", "상호,대표자명,사업자번호,통신판매업번호,연락처,이메일,주소,URL,등록일\n");
            }
            catch (Exception e)
            {
                // Any failure, including a file that cannot be opened for writing, is written to
                // the console and reported to the user.
                Console.WriteLine(e.ToString());
                Module_Main.ShowMessageBox(null, "추출내용을 저장하지 못했습니다. 파일이 열려 있는지 확인 후 다시시도해주세요.");
            }
        }

        public void Excel(List<CoupangNewinfo> infoList, string filename, string columNames)
        {
            // The file goes to the desktop as the given name plus ".csv", with any "*" and "."
            // removed from the name first. FileMode.Create replaces an existing file of that name.
            FileStream stream = new FileStream(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory), filename.Replace("*", "").Replace(".", "")) + ".csv", FileMode.Create, FileAccess.Write);

            // Text is written with Encoding.Default, so the CSV uses whatever encoding that
            // property reports on the running system.
            StreamWriter writer = new StreamWriter(stream, System.Text.Encoding.Default);
            writer.Write(columNames);
            foreach (CoupangNewinfo buff in infoList) {
                string lines = string.Empty;
                // Commas would split a field, so they are replaced: by spaces in the company name
                // and address, and by "|" in the CEO name, so "A,B" becomes "A|B". The other
                // fields are written as they are.
                lines += buff.CompanyName.Replace(',', ' ').Trim() + ",";
                lines += buff.CEO.Replace(',', '|').Trim() + ",";
                lines += buff.WorkNum + ",";
                lines += buff.WebNum + ",";
                lines += buff.Tel + ",";
                lines += buff.Email + ",";
                lines += buff.Addr.Replace(',', ' ').Trim() + ",";
                lines += buff.URL + ",";
                lines += buff.Date + ",";
                // Each row ends with a comma after the date and then the newline, one separator
                // more than the nine header names.
                lines += "\n";
                writer.Write(lines);
            }
            writer.Close();
            stream.Close();
            Module_Main.ShowMessageBox(null, "[쿠팡신규]탭 추출내용이 바탕화면에 저장되었습니다.");
        }

        /// <summary>
        /// Checks a newly set date. A start after the end is reset to the end date, an end before
        /// the start is reset to the latest allowed day, and either date after two days ago is
        /// reset to that day. Text that DateTime.Parse cannot read shows a message and the value
        /// stays as set.
        /// </summary>
        private void DateSelected(string Date, string DateType)
        {
            try {
                // Buff keeps the current time of day while a parsed date is at midnight, so
                // exactly two days ago is allowed and only later days are rejected.
                DateTime Buff = System.DateTime.Now.AddDays(-2);
                if (DateType == "1") {
                    if (DateTime.Parse(Date) > DateTime.Parse(EDate)) {
                        Module_Main.ShowMessageBox(null, "[쿠팡신규]탭 시작날짜가 종료날짜보다 이후일 수 없습니다.");
                        // Assigning SDate re-enters its setter, which calls this method again with
                        // the corrected value; that call passes because the value equals EDate.
                        SDate = EDate;
                        return;
                    }
                }
                if (DateType == "2") {
                    if (DateTime.Parse(Date) < DateTime.Parse(SDate)) {
                        Module_Main.ShowMessageBox(null, "[쿠팡신규]탭 종료날짜가 시작날짜보다 작습니다.");
                        // An end before the start is not moved to the start; it goes to the latest
                        // allowed day, which is never before a start that passed these checks.
                        EDate = Buff.ToString("yyyy-MM-dd");
                        return;
                    }
                }
                // Reached for both date types once the order check has passed.
                if (DateTime.Parse(Date) > Buff) {
                    Module_Main.ShowMessageBox(null, Buff.ToString("yyyy-MM-dd") + "일 보다 초과할 수 없습니다.");
                    if (DateType == "1") {
                        SDate = Buff.ToString("yyyy-MM-dd");
                    } else {
                        EDate = Buff.ToString("yyyy-MM-dd");
                    }
                }
            } catch {
                Module_Main.ShowMessageBox(null, "정상적으로 다시 선택해주세요.");
            }
        }

        private void ChagePage(object p)
        {
            // Handles a pager click. Numbered buttons switch StoreList to Allstores[IDX - 1], and
            // each arrow branch below moves either the highlight or the five-button window. Clicks
            // are ignored while a search is working.
            if (p == null) return;
            Page Buff = p as Page;
            if (Buff.IDX == "...") return;
            if (Module_Main.IsWorking((int)THREAD_STATE.Working)) return;
            if (Buff.IDX == "◀◀") {
                // Already on page 1 when the first numbered button is 1 and highlighted.
                if (int.Parse(PageList[2].IDX) <= 1 && PageList[2].BackColor == "#eba903") {
                    Module_Main.ShowMessageBox("", "첫번째 페이지입니다.");
                    return;
                } else {
                    for (int x = 0; x < PageList.Count(); x++)
                        PageList[x].BackColor = "Transparent";

                    // Otherwise the pager is rebuilt as the arrows around buttons 1 to 5, or fewer
                    // when LastPage is smaller. Button 1 is highlighted and page 1 is shown.
                    PageList.Clear();
                    Page First_Button = new Page();
                    First_Button.Visible1 = "Hidden";
                    First_Button.Visible2 = "Visible";
                    First_Button.Width = "0";
                    First_Button.Width1 = "Auto";
                    First_Button.Height1 = "Auto";
                    First_Button.Path = "/Resources/Ico_fast_arrow_left.png";
                    First_Button.IDX = "◀◀";
                    PageList.Add(First_Button);
                    Page Left_Button = new Page();
                    Left_Button.IDX = "◀";
                    Left_Button.Visible1 = "Hidden";
                    Left_Button.Visible2 = "Visible";
                    Left_Button.Width = "0";
                    Left_Button.Width1 = "5";
                    Left_Button.Height1 = "10";
                    Left_Button.Path = "/Resources/pager_left_left.png";
                    PageList.Add(Left_Button);
                    for (int x = 1; x <= LastPage; x++) {
                        Page Right_Button = new Page();
                        if (x == 1) Right_Button.BackColor = "#eba903";
                        else {
                            if (x > 5) break;
                            Right_Button.BackColor = "Trasparent";
                        }
                        Right_Button.IDX = x.ToString();
                        PageList.Add(Right_Button);
                    }
                    Page Buff1 = new Page();
                    Buff1.IDX = "▶";
                    Buff1.Visible1 = "Hidden";
                    Buff1.Visible2 = "Visible";
                    Buff1.Width = "0";
                    Buff1.Width1 = "5";
                    Buff1.Height1 = "10";
                    Buff1.Path = "/Resources/pager_left_lright.png";
                    PageList.Add(Buff1);
                    Page Last_Button = new Page();
                    Last_Button.IDX = "▶▶";
                    Last_Button.Visible1 = "Hidden";
                    Last_Button.Visible2 = "Visible";
                    Last_Button.Width = "0";
                    Last_Button.Width1 = "Auto";
                    Last_Button.Height1 = "Auto";
                    Last_Button.Path = "/Resources/Ico_fast_arrow_right.png";
                    Last_Button.border = "1,1,1,1";
                    PageList.Add(Last_Button);
                    StoreList = Allstores[0];
                }
            } else if (Buff.IDX == "▶▶") {
                // Already on the last page when the last numbered button is at least LastPage and
                // highlighted.
                if (int.Parse(PageList[PageList.Count() - 3].IDX) >= LastPage && PageList[PageList.Count() - 3].BackColor == "#eba903") {
                    Module_Main.ShowMessageBox("", "마지막 페이지입니다.");
                    return;
                } else {
                    int ch = 0;
                    for (; ch < PageList.Count(); ch++)
                        PageList[ch].BackColor = "Transparent";

                    PageList.Clear();
                    Page First_Button = new Page();
                    First_Button.Visible1 = "Hidden";
                    First_Button.Visible2 = "Visible";
                    First_Button.Width = "0";
                    First_Button.Width1 = "Auto";
                    First_Button.Height1 = "Auto";
                    First_Button.Path = "/Resources/Ico_fast_arrow_left.png";
                    First_Button.IDX = "◀◀";
                    PageList.Add(First_Button);
                    Page Left_Button = new Page();
                    Left_Button.IDX = "◀";
                    Left_Button.Visible1 = "Hidden";
                    Left_Button.Visible2 = "Visible";
                    Left_Button.Width = "0";
                    Left_Button.Width1 = "5";
                    Left_Button.Height1 = "10";
                    Left_Button.Path = "/Resources/pager_left_left.png";
                    PageList.Add(Left_Button);
                    // Builds the last five page numbers and skips any below 1. LastPage 8 gives 4
                    // to 8 and LastPage 3 gives 1 to 3, with LastPage highlighted and its rows
                    // shown.
                    for (int x = LastPage - 4; x <= LastPage; x++) {
                        Page Right_Button = new Page();
                        if (x == LastPage) Right_Button.BackColor = "#eba903";
                        else {
                            if (x < 1) continue;
                            Right_Button.BackColor = "Trasparent";
                        }
                        Right_Button.IDX = x.ToString();
                        PageList.Add(Right_Button);
                    }
                    Page Buff1 = new Page();
                    Buff1.IDX = "▶";
                    Buff1.Visible1 = "Hidden";
                    Buff1.Visible2 = "Visible";
                    Buff1.Width = "0";
                    Buff1.Width1 = "5";
                    Buff1.Height1 = "10";
                    Buff1.Path = "/Resources/pager_left_lright.png";
                    PageList.Add(Buff1);
                    Page Last_Button = new Page();
                    Last_Button.IDX = "▶▶";
                    Last_Button.Visible1 = "Hidden";
                    Last_Button.Visible2 = "Visible";
                    Last_Button.Width = "0";
                    Last_Button.Width1 = "Auto";
                    Last_Button.Height1 = "Auto";
                    Last_Button.Path = "/Resources/Ico_fast_arrow_right.png";
                    Last_Button.border = "1,1,1,1";
                    PageList.Add(Last_Button);
                    StoreList = Allstores[LastPage - 1];
                }
            } else if (Buff.IDX == "◀") {
                if (int.Parse(PageList[2].IDX) <= 1 && PageList[2].BackColor == "#eba903") {
                    Module_Main.ShowMessageBox("", "첫번째 페이지입니다.");
                    return;
                } else if (PageList[2].BackColor != "#eba903") {
                    int check = 0;
                    // The scan runs right to left: buttons after the highlight are cleared, the
                    // highlighted one is cleared, and the next one to its left is lit and shown.
                    // With 3 to 7 shown and 5 lit, 4 becomes lit. The scan stops at index 3, so
                    // when index 3 was lit the fallback below lights index 2.
                    for (int x = PageList.Count() - 3; x >= 3; x--) {
                        if (PageList[x].BackColor == "#eba903") {
                            PageList[x].BackColor = "Transparent";
                            check = 1;
                        } else if (check != 1) {
                            PageList[x].BackColor = "Transparent";
                        } else if (check == 1) {
                            check = 2;
                            PageList[x].BackColor = "#eba903";
                            StoreList = Allstores[int.Parse(PageList[x].IDX) - 1];
                        }
                    }
                    // If the loop found no button to light, the highlight falls back to the first number shown.
                    if (check != 2) {
                        PageList[2].BackColor = "#eba903";
                        StoreList = Allstores[int.Parse(PageList[2].IDX) - 1];
                    }
                } else {
                    // The highlight is on the leftmost button but not on page 1, so the window
                    // shifts left. The rightmost number is removed and the page before the first
                    // is inserted, lit, at index 2, turning 4–8 with 4 lit into 3–7 with 3 lit.
                    for (int x = 0; x < PageList.Count(); x++)
                        PageList[x].BackColor = "Transparent";
                    PageList.RemoveAt(PageList.Count() - 3);
                    Page BuffPage = new Page();
                    BuffPage.IDX = ((int.Parse(PageList[2].IDX) - 1).ToString());
                    BuffPage.BackColor = "#eba903";
                    PageList.Insert(2, BuffPage);
                    StoreList = Allstores[int.Parse(BuffPage.IDX) - 1];
                }
            } else if (Buff.IDX == "▶") {
                if (int.Parse(PageList[PageList.Count() - 3].IDX) >= LastPage && PageList[PageList.Count() - 3].BackColor == "#eba903") {
                    Module_Main.ShowMessageBox("", "마지막 페이지입니다.");
                    return;
                } else if (PageList[PageList.Count() - 3].BackColor != "#eba903") {
                    int check = 0;
                    for (int x = 2; x <= PageList.Count() - 4; x++) {
                        if (PageList[x].BackColor == "#eba903") {
                            PageList[x].BackColor = "Transparent";
                            check = 1;
                        } else if (check != 1) {
                            PageList[x].BackColor = "Transparent";
                        } else if (check == 1) {
                            check = 2;
                            PageList[x].BackColor = "#eba903";
                            StoreList = Allstores[int.Parse(PageList[x].IDX) - 1];
                        }
                    }
                    if (check != 2) {
                        PageList[PageList.Count() - 3].BackColor = "#eba903";
                        StoreList = Allstores[int.Parse(PageList[PageList.Count() - 3].IDX) - 1];
                    }
                } else {
                    // The highlight is on the rightmost number but below LastPage, so the window
                    // shifts right by dropping index 2 and appending the next page, lit. Buttons
                    // 1–5 with 5 lit become 2–6 with 6 lit.
                    for (int x = 0; x < PageList.Count(); x++)
                        PageList[x].BackColor = "Transparent";
                    PageList.RemoveAt(2);
                    Page BuffPage = new Page();
                    BuffPage.IDX = (int.Parse(PageList[PageList.Count() - 3].IDX) + 1).ToString();
                    BuffPage.BackColor = "#eba903";
                    PageList.Insert(PageList.Count() - 2, BuffPage);
                    StoreList = Allstores[int.Parse(BuffPage.IDX) - 1];
                }
            } else {
                // A numbered button: only the highlight moves and its page is shown, while the
                // window stays as it is.
                for (int x = 0; x < PageList.Count(); x++)
                    PageList[x].BackColor = "Transparent";
                Buff.BackColor = "#eba903";
                StoreList = Allstores[int.Parse(Buff.IDX) - 1];
            }
        }

        /// <summary>
        /// Fills the city and district lists the same way as the constructor's background thread,
        /// but on the calling thread and without the dispatcher. Each call adds another "전체" to
        /// both lists, whatever they already hold.
        /// </summary>
        void LoadSiCombobox()
        {
            List<string> siList = SelectCateGory(string.Empty, "si");
            if (siList != null) {
                siList.Sort();
                Comboboxinfo temp1 = new Comboboxinfo();
                temp1.item = "전체";
                SiComboboxList.Add(temp1);
                Comboboxinfo temp2 = new Comboboxinfo();
                temp2.item = "전체";
                GuComboboxList.Add(temp2);
                foreach (var buff in siList) {
                    if (buff.ToString().Equals(string.Empty)) continue;
                    Comboboxinfo temp = new Comboboxinfo();
                    temp.item = buff;
                    SiComboboxList.Add(temp);
                }
            }
        }

        #endregion
    }

}
