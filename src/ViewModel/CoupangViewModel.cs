/*
 * Drives a WPF page that queries a remote seller database by region and keyword, shows the matches
 * 50 to a page, exports them to a CSV file on the desktop and charts them by region. The
 * constructor fills the city combo from a background request, and GuCombobox fills the district
 * combo for the chosen city. Starting a search runs CoupangSearch on the shared
 * Module_Main.Tab5_thr thread. That thread requests result pages in turn and hands each kept
 * record to the UI thread, which puts it into TempStore, into a 50-record bucket in Allstores and
 * into the visible StoreList. ChagePage, ChartOpenClose and SaveExc then read that same shared
 * state.
 */
using HtmlAgilityPack;
using LiveCharts;
using LiveCharts.Definitions.Series;
using LiveCharts.Wpf;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using 오픈마켓판매자수집기.Model;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Web;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Resources;
using System.Windows.Threading;

namespace 오픈마켓판매자수집기.ViewModel
{
    /// <summary>
    /// Each bound property raises a change notification by name from its setter, so the view
    /// follows every assignment, including the scalar ones the search thread writes while it runs.
    /// </summary>
    public class CoupangViewModel : ObservableObject, IPageViewModel
    {
        private MainWindowModel _mainWindowModel;
        /// <summary>
        /// Loads the city list once at construction. IsBackground keeps this thread from holding
        /// the process open if the window closes while the request is still pending.
        /// </summary>
        private Thread Back_Thr;

        public string Name
        {
            get
            {
                return "CoupangViewModel";
            }
        }

        public CoupangViewModel(MainWindowModel mainWindowModel)
        {
            this._mainWindowModel = mainWindowModel;
            ChartCheckd = false;

            // The city request runs off the UI thread because SelectCateGory posts synchronously.
            // A null result leaves both combo lists empty, and CoupangExe later reports that empty
            // list as a server failure.
            Back_Thr = new Thread(() =>
            {
                // An empty keyword and the field name "si" ask for the whole city list, one name
                // per distinct value.
                List<string> si = SelectCateGory("", "si");
                if (si != null)
                {
                    // Sorting happens before "전체" is added, so that entry stays at index 0, where
                    // SiComboboxIndex and GuComboboxIndex start and where CoupangSearch and
                    // GuCombobox treat it as no filter.
                    si.Sort();
                    // The bound combo lists are filled on the UI thread.
                    Module_Main._MainWindow.Dispatcher.Invoke(new Action(() =>
                    {
                        Comboboxinfo temp = new Comboboxinfo();
                        temp.item = "전체";
                        SiComboboxList.Add(temp);
                        Comboboxinfo temp2 = new Comboboxinfo();
                        temp2.item = "전체";
                        GuComboboxList.Add(temp2);

                        foreach (string k in si)
                        {
                            // Splitting in SelectCateGory can leave empty pieces, for example
                            // "a,,b" gives an empty middle piece; those are dropped here instead
                            // of becoming blank combo rows.
                            if (k.ToString().Equals(string.Empty))
                                continue;

                            Comboboxinfo info = new Comboboxinfo();
                            info.item = k;
                            SiComboboxList.Add(info);
                        }
                    }));
                }

            });

            // Marked as background before Start, because the flag must be set before the thread
            // runs.
            Back_Thr.IsBackground = true;
            Back_Thr.Start();
        }

        /// <summary>
        /// Number of records placed into Allstores during the current search. _cnt / 50 is the
        /// zero-based bucket for the next record, so records 0 to 49 go to page 1 and records 50 to
        /// 99 go to page 2.
        /// </summary>
        private int _cnt = 0;

        #region 차트속성
        private bool _ChartCheckd;
        #endregion

        #region 차트속성-체크박스

        private bool _TelChecked;
        private bool _CorpChecked;

        #endregion

        #region 차트속성-정렬버튼 텍스트 변경
        int SP = -1;
        int EP = -1;
        int RCnt = -1;
        double StarC = -1;
        #endregion
        private bool _StartCheck;
        private ICommand _ChartMapCommand, _StartCommand, _StopCommand, _GuComboboxCommand, _ResetCommand, _SaveExcCommand, _ChangeCommand, _GotolinkCommand;

        #region 차트속성-차트컨트롤너비
        /// <summary>
        /// "0" keeps the chart column collapsed; ChartOpenClose widens it to "332" while the chart
        /// is shown.
        /// </summary>
        private string _ChartColumnWidth = "0";
        private string _SerachTitle = string.Empty;
        private int _SiComboboxIndex = 0;
        private int _GuComboboxIndex = 0;
        private string _SPage = "1";
        private string _EPage = "1";
        private string _ReCnt = "50";
        private string _ReCntUD = "▲"; // ▼
        private string _StarUD = "▲"; // ▼
        Dictionary<string, int> Product = new Dictionary<string, int>();
        /// <summary>
        /// Highest page number opened in the current search. It is reset to -1 when a search starts
        /// and is assigned only when a bucket after the first is opened. ChagePage uses it as the
        /// upper bound for ◀◀, ▶▶ and ▶.
        /// </summary>
        int LastPage = -1;
        private ObservableCollection<Coupanginfo> _StoreList = new ObservableCollection<Coupanginfo>();
        private ObservableCollection<Comboboxinfo> _SiComboboxList = new ObservableCollection<Comboboxinfo>();
        private ObservableCollection<Comboboxinfo> _GuComboboxList = new ObservableCollection<Comboboxinfo>();
        /// <summary>
        /// Pager buttons in a fixed layout: ◀◀ at index 0, ◀ at index 1, page buttons from index 2
        /// to Count - 3, ▶ at Count - 2 and ▶▶ at Count - 1. Every insert and removal in
        /// CoupangSearch and ChagePage depends on this layout.
        /// </summary>
        private ObservableCollection<Page> _PageList = new ObservableCollection<Page>();
        /// <summary>
        /// One collection per page of up to 50 records, so page number n is Allstores[n - 1]. A new
        /// search or a reset replaces the list with a new one instead of clearing it.
        /// </summary>
        public List<ObservableCollection<Coupanginfo>> Allstores = new List<ObservableCollection<Coupanginfo>>();
        /// <summary>
        /// Column widths default to "100" until SizeChange recomputes them from the window width.
        /// </summary>
        private string _CompyNameWidth = "100";
        private string _CEOWidth = "100";
        private string _WorkNumWidth = "100";
        private string _WebNumWidth = "100";
        private string _TelWidth = "100";
        private string _EmailWidth = "100";
        private string _AddrWidth = "100";
        private string _URLWidth = "100";
        private string _SearchStateText = string.Empty;
        private string _SearchCount = "0";
        private string _TotalSearchCount = "0";
        private int _SelIndex = -1;
        /// <summary>
        /// ChartOpenClose only ever fills SeriesCollection2. This collection is replaced with an
        /// empty one each time the chart opens.
        /// </summary>
        private SeriesCollection _SeriesCollection = new SeriesCollection();
        private SeriesCollection _SeriesCollection2 = new SeriesCollection();
        #endregion
        string Work_Delay = "";

        #region 차트설정-ChartColumnWidth / 차트컨트롤 크기 설정( 기본 : 0 )
        public string ChartColumnWidth
        {
            get { return _ChartColumnWidth; }
            set { _ChartColumnWidth = value; OnPropertyChanged("ChartColumnWidth"); }
        }
        #endregion

        #region 차트설정-ChartCheckd / Control 크기 변경 신호 및 차트 보여주기 여부
        /// <summary>
        /// Bound to the chart toggle. ChartOpenClose reads it to choose between building the chart
        /// and collapsing its column.
        /// </summary>
        public bool ChartCheckd
        {
            get { return _ChartCheckd; }
            set { _ChartCheckd = value; OnPropertyChanged("ChartCheckd"); }
        }
        #endregion

        #region 차트설정-TelChecked / 전화번호 체크박스
        /// <summary>
        /// When true, CoupangSearch keeps only records whose phone number has 010, 011 or 017
        /// within its first four characters.
        /// </summary>
        public bool TelChecked
        {
            get { return _TelChecked; }
            set { _TelChecked = value; OnPropertyChanged("TelChecked"); }
        }
        #endregion

        #region 차트설정-CorpChecked / 법인여부 체크박스
        /// <summary>
        /// When true, CoupangSearch keeps only records whose company name carries one of the
        /// corporation markers.
        /// </summary>
        public bool CorpChecked
        {
            get { return _CorpChecked; }
            set { _CorpChecked = value; OnPropertyChanged("CorpChecked"); }
        }
        #endregion

        #region SerachTitle / 키워드 입력창 
        /// <summary>
        /// A value that is blank after trimming sends no keyword. Any other value is sent
        /// untrimmed.
        /// </summary>
        public string SerachTitle
        {
            get
            {
                return _SerachTitle;
            }
            set
            {
                _SerachTitle = value;
                OnPropertyChanged("SerachTitle");
            }
        }
        #endregion

        #region SiComboboxIndex - 1Depth 시/도 Combobox Index에 바인딩 하고 있음.
        /// <summary>
        /// Index into SiComboboxList. Index 0 is the "전체" entry, which CoupangSearch turns into an
        /// empty region.
        /// </summary>
        public int SiComboboxIndex
        {
            get
            {
                return _SiComboboxIndex;
            }
            set
            {
                _SiComboboxIndex = value;
                OnPropertyChanged("SiComboboxIndex");
            }
        }
        #endregion

        #region GuComboboxIndex - 2Depth 구/군 Combobox Index에 바인딩 하고 있음.
        public int GuComboboxIndex
        {
            get
            {
                return _GuComboboxIndex;
            }
            set
            {
                _GuComboboxIndex = value;
                OnPropertyChanged("GuComboboxIndex");
            }
        }
        #endregion

        #region 차트설정-SPage SP/SP2 / 검색기간 Start 입력창
        public string SPage
        {
            get { return _SPage; }
            set { _SPage = value; RaisePropertyChanged("SPage"); }
        }
        #endregion

        #region 차트설정-EPage EP/EP2 / 검색기간 End 입력창
        public string EPage
        {
            get { return _EPage; }
            set { _EPage = value; RaisePropertyChanged("EPage"); }
        }
        #endregion

        #region 차트설정-ReCnt / 검색된 회수 입력창
        public string ReCnt
        {
            get { return _ReCnt; }
            set { _ReCnt = value; RaisePropertyChanged("ReCnt"); }
        }
        #endregion

        #region 차트설정-ReCntUD / 검색된 회수 정렬 버튼 텍스트(기본 ▲)
        public string ReCntUD
        {
            get { return _ReCntUD; }
            set { _ReCntUD = value; RaisePropertyChanged("ReCntUD"); }
        }
        #endregion

        #region 차트설정-StarUD / 별점 정렬 버튼 텍스트(기본 ▲)
        public string StarUD
        {
            get { return _StarUD; }
            set { _StarUD = value; RaisePropertyChanged("StarUD"); }
        }
        #endregion

        #region 차트설정-UpDown / 텍스트 변경 함수 
        private void UpDown(string Type)
        {
            if (Type == "R") // ReCntUD 텍스틀 변경
            {
                if (ReCntUD == "▲")
                    ReCntUD = "▼";
                else
                    ReCntUD = "▲";
            }
            if (Type == "S") // StarUD 텍스틀 변경
            {
                if (StarUD == "▲")
                    StarUD = "▼";
                else
                    StarUD = "▲";
            }
        }
        #endregion



        /// <summary>
        /// The rows the grid shows. Changing page assigns a whole bucket from Allstores here, and
        /// the setter's notification is what rebinds the grid. During a search, page 1 is a
        /// separate collection that holds the same records as Allstores[0].
        /// </summary>
        public ObservableCollection<Coupanginfo> StoreList
        {
            get { return _StoreList; }
            set
            {
                _StoreList = value;
                OnPropertyChanged("StoreList");
            }
        }

        /// <summary>
        /// Static, so every instance of this class shares one list. It holds every kept record of
        /// the latest search in arrival order, gives the position used for SearchCount and is the
        /// source of the CSV export.
        /// </summary>
        public static List<Coupanginfo> TempStore { get; set; } = new List<Coupanginfo>();

        #region SiComboboxList - 1Depth 시/도 콤보박스 리스트 바인딩.
        public ObservableCollection<Comboboxinfo> SiComboboxList
        {
            get { return _SiComboboxList; }
            set
            {
                _SiComboboxList = value;
                OnPropertyChanged("SiComboboxList");
            }
        }
        #endregion

        #region GuComboboxList - 2Depth 구/군 콤보박스 리스트 바인딩.
        public ObservableCollection<Comboboxinfo> GuComboboxList
        {
            get { return _GuComboboxList; }
            set
            {
                _GuComboboxList = value;
                OnPropertyChanged("GuComboboxList");
            }
        }
        #endregion



        #region PageList - 페이지 버튼
        public ObservableCollection<Page> PageList
        {
            get
            {
                return _PageList;
            }
            set
            {
                _PageList = value;
                OnPropertyChanged("PageList");
            }
        }
        #endregion

        #region CompyNameWidth - 그리드 너비 말줄임 관련 중 상호 필드.
        public string CompyNameWidth
        {
            get { return _CompyNameWidth; }
            set { _CompyNameWidth = value; OnPropertyChanged("CompyNameWidth"); }
        }
        #endregion

        #region CEOWidth - 그리드 너비 말줄임 관련 중 대표자명 필드.
        public string CEOWidth
        {
            get { return _CEOWidth; }
            set { _CEOWidth = value; OnPropertyChanged("CEOWidth"); }
        }
        #endregion

        #region WorkNumWidth - 그리드 너비 말줄임 관련 중 사업자번호 필드.
        public string WorkNumWidth
        {
            get { return _WorkNumWidth; }
            set { _WorkNumWidth = value; OnPropertyChanged("WorkNumWidth"); }
        }
        #endregion

        #region WebNumWidth - 그리드 너비 말줄임 관련 중 쇼핑몰번호 필드.
        public string WebNumWidth
        {
            get { return _WebNumWidth; }
            set { _WebNumWidth = value; OnPropertyChanged("WebNumWidth"); }
        }
        #endregion

        #region TelWidth - 그리드 너비 말줄임 관련 중 연락처 필드.
        public string TelWidth
        {
            get { return _TelWidth; }
            set { _TelWidth = value; OnPropertyChanged("TelWidth"); }
        }
        #endregion

        #region EmailWidth - 그리드 너비 말줄임 관련 중 이메일 필드.
        public string EmailWidth
        {
            get { return _EmailWidth; }
            set { _EmailWidth = value; OnPropertyChanged("EmailWidth"); }
        }
        #endregion

        #region AddrWidth - 그리드 너비 말줄임 관련 중 주소 필드.
        public string AddrWidth
        {
            get { return _AddrWidth; }
            set { _AddrWidth = value; OnPropertyChanged("AddrWidth"); }
        }
        #endregion

        #region URLWidth - 그리드 너비 말줄임 관련 중 URL 필드.
        public string URLWidth
        {
            get { return _URLWidth; }
            set { _URLWidth = value; OnPropertyChanged("URLWidth"); }
        }
        #endregion

        #region StartCheck - 시작버튼 활성화.
        /// <summary>
        /// CoupangSearch sets this to false on each of its exits, and CoupangExeStop sets it to
        /// false after a stop.
        /// </summary>
        public bool StartCheck
        {
            get { return _StartCheck; }
            set { _StartCheck = value; OnPropertyChanged("StartCheck"); }
        }
        #endregion

        #region SearchStateText - '※ 추출완료' / '※ 추출중' / '※ 추출중지'
        public string SearchStateText
        {
            get { return _SearchStateText; }
            set { _SearchStateText = value; OnPropertyChanged("SearchStateText"); }
        }
        #endregion

        #region SearchCount - 추출 현황
        /// <summary>
        /// Raw count of kept records. TotalSearchCount holds the same number formatted with
        /// thousands separators.
        /// </summary>
        public string SearchCount
        {
            get { return _SearchCount; }
            set { _SearchCount = value; OnPropertyChanged("SearchCount"); }
        }
        #endregion

        #region TotalSearchCount - 전체 검색 회수 표시
        public string TotalSearchCount
        {
            get { return _TotalSearchCount; }
            set { _TotalSearchCount = value; OnPropertyChanged("TotalSearchCount"); }
        }
        #endregion

        #region SelIndex - 목록 선택 인덱스.
        /// <summary>
        /// During a search this is moved to the last row of the visible page after each record is
        /// added.
        /// </summary>
        public int SelIndex
        {
            get
            {
                return _SelIndex;
            }
            set
            {
                _SelIndex = value;
                OnPropertyChanged("SelIndex");
            }
        }
        #endregion

        public SeriesCollection SeriesCollection
        {
            get { return _SeriesCollection; }
            set
            {
                _SeriesCollection = value;
                RaisePropertyChanged("SeriesCollection");
            }
        }

        public SeriesCollection SeriesCollection2
        {
            get { return _SeriesCollection2; }
            set
            {
                _SeriesCollection2 = value;
                RaisePropertyChanged("SeriesCollection2");
            }
        }

        /// <summary>
        /// Splits 82% of the window width among the eight grid columns as 6, 8, 13, 13, 11, 11, 13
        /// and 17 percent, which together use 92% of that share. For a 1000-pixel window SizeWidth
        /// is 820, the name column gets 49.2 and the URL column gets 139.4.
        /// </summary>
        public void SizeChange()
        {
            double Width = Module_Main._MainWindow.ActualWidth;
            double SizeWidth = 0.82 * Width;
            CompyNameWidth = (SizeWidth * 0.06).ToString();
            CEOWidth = (SizeWidth * 0.08).ToString();
            WorkNumWidth = (SizeWidth * 0.13).ToString();
            WebNumWidth = (SizeWidth * 0.13).ToString();
            TelWidth = (SizeWidth * 0.11).ToString();
            EmailWidth = (SizeWidth * 0.11).ToString();
            AddrWidth = (SizeWidth * 0.13).ToString();
            URLWidth = (SizeWidth * 0.17).ToString();
        }

        #region ChartMapCommand
        public ICommand ChartMapCommand
        {
            get
            {
                // Each command is created on its first read and then cached, so the view keeps
                // binding the same instance.
                if (_ChartMapCommand == null)
                {
                    _ChartMapCommand = new RelayCommand(param => ChartOpenClose());
                }
                return _ChartMapCommand;
            }
        }
        #endregion

        #region StartCommand
        public ICommand StartCommand
        {
            get
            {
                if (_StartCommand == null)
                {
                    _StartCommand = new RelayCommand(param => CoupangExe());
                }
                return _StartCommand;
            }
        }
        #endregion

        #region StopCommand
        public ICommand StopCommand
        {
            get
            {
                if (_StopCommand == null)
                {
                    _StopCommand = new RelayCommand(param => CoupangExeStop());
                }
                return _StopCommand;
            }
        }
        #endregion

        #region GuComboboxCommand
        public ICommand GuComboboxCommand
        {
            get
            {
                if (_GuComboboxCommand == null)
                {
                    _GuComboboxCommand = new RelayCommand(param => GuCombobox());
                }
                return _GuComboboxCommand;
            }
        }
        #endregion

        #region ResetCommand
        public ICommand ResetCommand
        {
            get
            {
                if (_ResetCommand == null)
                {
                    // The lambda reads Module_Main.Tab5_thr and StoreList when the command
                    // executes, not when it is created, so a reset acts on the current search
                    // thread and the page shown at that moment.
                    _ResetCommand = new RelayCommand(param => init(Module_Main.Tab5_thr, StoreList));
                }
                return _ResetCommand;
            }
        }
        #endregion

        #region SaveExcCommand
        public ICommand SaveExcCommand
        {
            get
            {
                if (_SaveExcCommand == null)
                {
                    _SaveExcCommand = new RelayCommand(param => SaveExc());
                }
                return _SaveExcCommand;
            }
        }
        #endregion

        #region ChangeCommand 바인딩 
        public ICommand ChangeCommand
        {
            get
            {
                if (_ChangeCommand == null)
                {
                    // The parameter is the Page button that was clicked. ChagePage decides what to
                    // do from its IDX text.
                    _ChangeCommand = new RelayCommand(p => ChagePage(p));
                }
                return _ChangeCommand;
            }
        }
        #endregion

        #region GotolinkCommmand
        public ICommand GotolinkCommand
        {
            get
            {
                if (_GotolinkCommand == null)
                {
                    // The parameter is the grid row. Golink opens only its URL field.
                    _GotolinkCommand = new RelayCommand(param => Golink(param));
                }
                return _GotolinkCommand;
            }
        }
        #endregion

        /// <summary>
        /// Starts a search on a new background thread after two checks: the city list must be
        /// loaded, and existing results are wiped only after the user confirms.
        /// </summary>
        private void CoupangExe()
        {
            // The city list is not loaded (yet, or its request failed), so there is no region to read.
            if (SiComboboxList.Count == 0) { Module_Main.ShowMessageBox(null, "서버로부터 응답을 받던중 실패를 하였습니다. 잠시후 다시시도해주세요.", null, null); return; }
            if (StoreList.Count > 0)
            {
                // Module_Main.MessageBox is read as the answer to this yes/no prompt. It is
                // cleared before continuing so a later prompt does not see a stale yes.
                Module_Main.ShowMessageBoxYesNo(null, "기존 데이터가 초기화 됩니다." + "\r" + "초기화 하시겠습니까?", null, null);
                if (Module_Main.MessageBox)
                {
                    Module_Main.MessageBox = false;
                    // A search that is still running takes precedence, and no second thread is
                    // started.
                    if (Module_Main.IsWorking((int)THREAD_STATE.Working)) return;

                    // Module_Main.Tab5_thr is the shared handle that the stop and reset actions
                    // abort. It is only replaced after IsWorking has been checked.
                    Module_Main.Tab5_thr = new Thread(() =>
                    {
                        // The combo selections and the keyword are read when the thread body
                        // starts, on the background thread, not when the button is pressed.
                        CoupangSearch(SiComboboxList[SiComboboxIndex].item.ToString(), GuComboboxList[GuComboboxIndex].item.ToString(), SerachTitle);
                    });

                    Module_Main.Tab5_thr.IsBackground = true;
                    Module_Main.Tab5_thr.Start();
                }
            }
            else
            {
                // With no rows shown there is nothing to confirm, so only the running-search check
                // stands between the click and a new thread.
                if (Module_Main.IsWorking((int)THREAD_STATE.Working)) return;

                Module_Main.Tab5_thr = new Thread(() =>
                {
                    CoupangSearch(SiComboboxList[SiComboboxIndex].item.ToString(), GuComboboxList[GuComboboxIndex].item.ToString(), SerachTitle);
                });

                Module_Main.Tab5_thr.IsBackground = true;
                Module_Main.Tab5_thr.Start();
            }
        }

        /// <summary>
        /// Stopping needs confirmation. Abort raises ThreadAbortException inside CoupangSearch,
        /// whose catch clears SearchStateText. Join waits for that catch to finish, so the stop
        /// text set afterwards is the one that stays.
        /// </summary>
        private void CoupangExeStop()
        {
            if (Module_Main.Tab5_thr != null && Module_Main.Tab5_thr.IsAlive)
            {
                Module_Main.ShowMessageBoxYesNo(null, "[쿠팡일반]탭 추출중지 하겠습니까?", null, null);
                if (Module_Main.MessageBox == false) return;

                Module_Main.Tab5_thr.Abort();
                Module_Main.Tab5_thr.Join();
                StartCheck = false;
                SearchStateText = "※ 추출중지";
            }
        }

        #region Golink
        /// <summary>
        /// Opens a row's URL with the shell's default handler. Only absolute http or https
        /// addresses are passed on, so a value with no scheme fails TryCreate and nothing happens.
        /// A parameter that is not a Coupanginfo makes item null, and the resulting exception is
        /// swallowed by the empty catch, as are failures from Process.Start.
        /// </summary>
        protected void Golink(object p)
        {
            if (p == null) return;
            Coupanginfo item = p as Coupanginfo;
            try
            {
                Uri uri;
                if (!Uri.TryCreate(item.URL, UriKind.Absolute, out uri)) return;
                if (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps) return;
                Process.Start(uri.AbsoluteUri);
            }
            catch
            {
            }
        }
        #endregion

        /// <summary>
        /// SearchKeyword 검색 시작
        /// </summary>
        /// <param name="SI">검색 시/도</param>
        /// <param name="gungu">검색 시/도에 해당하는 구/군</param>
        /// <param name="SerachTitle">검색어</param>

        private void CoupangSearch(string SI, string gungu, string SerachTitle)
        {
            // One-based result page number sent to the server. It goes up by one after each reply
            // that is not "N".
            int p = 1;

            // The combo placeholders "시/도" and "전체" become empty strings, which add nothing to the
            // region that is sent.
            if (SI.Equals("시/도") || SI.Equals("전체")) SI = string.Empty;
            if (gungu.Equals("구/군") || gungu.Equals("전체")) gungu = string.Empty;
            SearchStateText = "※ 추출중";
            TotalSearchCount = "0";

            // The counters start over, so the first kept record lands in bucket 0 and LastPage
            // stays -1 until a second page is opened.
            SP = -1;
            EP = -1;
            RCnt = -1;
            StarC = -1;
            _cnt = 0;
            LastPage = -1;
            #region UI
            // Every collection change happens on the UI thread through Dispatcher.Invoke. Invoke
            // blocks the search thread until the change is done, so each later step sees it. The
            // old collections are replaced with new ones instead of being reused.
            Module_Main._MainWindow.Dispatcher.Invoke(new Action(() =>
            {
                StoreList.Clear();
                TempStore.Clear();
                PageList = new ObservableCollection<Page>();
                Allstores = new List<ObservableCollection<Coupanginfo>>();
                StoreList = new ObservableCollection<Coupanginfo>();

                Product.Clear();
                ChartColumnWidth = "0";

                // The four navigation buttons are added first. Page buttons are later inserted
                // between ◀ and ▶, at index Count - 2.
                Page temp = new Page();
                temp.Visible1 = "Hidden";
                temp.Visible2 = "Visible";
                temp.Width = "0";
                temp.Width1 = "Auto";
                temp.Height1 = "Auto";
                temp.Path = "/Resources/Ico_fast_arrow_left.png";
                temp.IDX = "◀◀";
                PageList.Add(temp);

                temp = new Page();
                temp.IDX = "◀";
                temp.Visible1 = "Hidden";
                temp.Visible2 = "Visible";
                temp.Width = "0";
                temp.Width1 = "5";
                temp.Height1 = "10";
                temp.Path = "/Resources/pager_left_left.png";
                PageList.Add(temp);

                temp = new Page();
                temp.IDX = "▶";
                temp.Visible1 = "Hidden";
                temp.Visible2 = "Visible";
                temp.Width = "0";
                temp.Width1 = "5";
                temp.Height1 = "10";
                temp.Path = "/Resources/pager_left_lright.png";
                PageList.Add(temp);

                temp = new Page();
                temp.IDX = "▶▶";
                temp.Visible1 = "Hidden";
                temp.Visible2 = "Visible";
                temp.Width = "0";
                temp.Width1 = "Auto";
                temp.Height1 = "Auto";
                temp.Path = "/Resources/Ico_fast_arrow_right.png";
                temp.border = "1,1,1,1";
                PageList.Add(temp);
            }));
            #endregion

            // _cnt was set to 0 just above, so this block creates page button "1", highlighted,
            // and the first bucket, Allstores[0]. The loop below therefore opens buckets only from
            // the second page on.
            if (_cnt == 0)
            {
                Module_Main._MainWindow.Dispatcher.Invoke(new Action(() =>
                {
                    #region PageList - 페이지 버튼
                    if (!PageList.Any(x => x.IDX == "1"))
                    {
                        Page temp = new Page();
                        temp.BackColor = "#eba903";
                        temp.IDX = ((_cnt / 50) + 1).ToString();
                        Allstores.Add(new ObservableCollection<Coupanginfo>());
                        // Count - 2 is the position of ▶, so the new page button goes just before
                        // it.
                        PageList.Insert(PageList.Count - 2, temp);

                    }
                    #endregion
                }));
            }

            try
            {
                string Kwd = string.Empty;

                if (!string.IsNullOrEmpty(SerachTitle.Trim()))
                    Kwd = SerachTitle;


                // Result pages are requested with p = 1, 2, 3 and so on until the server answers
                // result "N". There is no other exit except an exception, which ends the search
                // with the failure message and the state text cleared.
                while (true)
                {
                    // The region is sent as the encoded city followed directly by the encoded
                    // district, with no separator. An empty part adds nothing, so "전체" for both
                    // sends an empty addr.
                    Dictionary<string, string> data = new Dictionary<string, string>()
                    {
                        { "dbControl", "getSmartstoreinfoData" },
                        { "addr", HttpUtility.UrlEncode(SI) + HttpUtility.UrlEncode(gungu) },
                        { "name", HttpUtility.UrlEncode(Kwd) },
                        { "p", p.ToString() },
                    };

                    // The reply is parsed as JSON right away. A non-JSON reply throws and ends the
                    // search in the catch below.
                    var res = WebControllor.POST2(data, "http://coupangdb.sellerdb.example/lib/control.siso", null, null, Encoding.UTF8, null);

                    JObject o = JObject.Parse(res);

                    // "N" ends the paging. If nothing has been kept, the search ends as empty
                    // instead of complete. StoreList is the page being filled, so its count is
                    // zero only when no record has passed the filters.
                    if (o["result"].ToString().Equals("N"))
                    {
                        if (StoreList.Count < 1)
                        {
                            Module_Main.ShowMessageBox(null, "검색 결과가 없습니다.", null, null);
                            SearchStateText = string.Empty;
                            StartCheck = false;
                            return;
                        }
                        break;
                    }


                    foreach (JToken s in o["data"])
                    {
                        // A record is dropped only when both name and CEO are exactly empty.
                        // Whitespace-only values pass here and become "-" in StrToHighpon.
                        if (s["name"].ToString().Equals(string.Empty) && s["ceo"].ToString().Equals(string.Empty))
                            continue;

                        if (CorpChecked)
                        {
                            // When the corporation filter is on, only names containing "(주)", "㈜" or
                            // "주식회사" are kept.
                            if (!s["name"].ToString().Contains("(주)") && !s["name"].ToString().Contains("㈜") && !s["name"].ToString().Contains("주식회사"))
                                continue;
                        }

                        if (TelChecked)
                        {
                            // The first four characters, or the whole number if it is shorter,
                            // must contain one of the prefixes. For example "010-1234-5678" gives
                            // "010-" and is kept, while "02-123-4567" gives "02-1" and is skipped.
                            string tel = s["tel"].ToString();
                            string telHead = tel.Length < 4 ? tel : tel.Substring(0, 4);
                            if (
                                !telHead.Contains("010") &&
                                !telHead.Contains("011") &&
                                !telHead.Contains("017")
                                )
                                continue;
                        }

                        Coupanginfo Coupanginfo = new Coupanginfo();

                        #region DB 컬럼명

                        // Six fields pass through StrToHighpon, so blank values show as "-". Addr
                        // and URL are kept raw, and the chart and Golink read them as they are.
                        Coupanginfo.CompanyName = StrToHighpon(s["name"].ToString());
                        Coupanginfo.CEO = StrToHighpon(s["ceo"].ToString());
                        Coupanginfo.WorkNum = StrToHighpon(s["bcode"].ToString());
                        Coupanginfo.WebNum = StrToHighpon(s["bcoden"].ToString());
                        Coupanginfo.Tel = StrToHighpon(s["tel"].ToString());
                        Coupanginfo.Email = StrToHighpon(s["mail"].ToString());
                        Coupanginfo.Addr = s["address"].ToString();
                        Coupanginfo.URL = s["site"].ToString();
                        #endregion
                        // TempStore does not include this record yet, because it is added in the
                        // Invoke below, so +1 gives its position. The {0:#,0} format turns 1234
                        // into "1,234".
                        SearchCount = (TempStore.Count + 1).ToString();
                        TotalSearchCount = String.Format("{0:#,0}", int.Parse(SearchCount));

                        #region UI

                        Module_Main._MainWindow.Dispatcher.Invoke(new Action(() =>
                        {
                            TempStore.Add(Coupanginfo);

                            #region StoreList - 트리거 함수를 활용한 리스트 바인딩

                            // Records of page 1 also go into StoreList, the separate collection
                            // bound when the search started. Later pages are shown by pointing
                            // StoreList at their bucket instead.
                            if ((_cnt / 50) == 0)
                                StoreList.Add(Coupanginfo);

                            #endregion

                            #region Allstores 리스트에 50개 단위로 담기 / PageList - 페이지 버튼
                            // A new bucket opens when _cnt / 50 reaches Allstores.Count. For
                            // example, at _cnt 50 the bucket index 1 equals the count 1, so bucket
                            // 2 and page button "2" are created and LastPage becomes 2.
                            if (!((_cnt / 50) < Allstores.Count))
                            {

                                Allstores.Add(new ObservableCollection<Coupanginfo>());

                                Page temp = new Page();
                                temp.IDX = ((_cnt / 50) + 1).ToString();
                                temp.BackColor = "#eba903";
                                LastPage = (_cnt / 50) + 1;

                                #region TopList - 페이지 버튼 Over 처리
                                // Up to page 5 the new button is simply added. The previous last
                                // page button loses its highlight, and the view jumps to the new,
                                // still empty bucket, which receives this record just below.
                                if (!((_cnt / 50) + 1 > 5))
                                {
                                    PageList[PageList.Count - 3].BackColor = "TranParent";
                                    PageList.Insert(PageList.Count - 2, temp);
                                    StoreList = Allstores[Allstores.Count - 1];
                                }
                                else
                                {
                                    // From page 6 on, the lowest page button at index 2 is dropped
                                    // so the strip keeps five page buttons. When the 251st record
                                    // arrives, buttons 1 to 5 become 2 to 6.
                                    PageList[PageList.Count - 3].BackColor = "TranParent";
                                    PageList.RemoveAt(2);
                                    PageList.Insert(PageList.Count - 2, temp);
                                    StoreList = Allstores[Allstores.Count - 1];
                                }
                                #endregion
                            }
                            // _cnt changes only here, on the UI thread, after the record is stored
                            // in its bucket. The next record's bucket index is therefore computed
                            // from an up-to-date count.
                            Allstores[(_cnt / 50)].Add(Coupanginfo);
                            _cnt++;
                            #endregion
                        }));

                        Module_Main._MainWindow.Dispatcher.Invoke(new Action(() =>
                        {
                            // Selects the newest row of the visible page.
                            SelIndex = StoreList.Count - 1;
                        }));

                        #endregion
                    }
                    p++;
                }
                // Reached only through the break on "N" after at least one record was kept.
                Module_Main.ShowMessageBox(null, "검색이 완료되었습니다.", null, null);
                SearchStateText = "※ 추출완료";
                StartCheck = false;
            }
            catch (Exception e)
            {
                // Any failure ends the search here, for example a network error, an unparsable
                // reply or a reply without "result". An abort from CoupangExeStop or init also
                // lands here and shows no message; the runtime rethrows ThreadAbortException when
                // the catch block ends.
                StartCheck = false;
                SearchStateText = string.Empty;
                if (!(e is ThreadAbortException)) Module_Main.ShowMessageBox(null, "서버로부터 응답을 받던중 실패를 하였습니다. 잠시후 다시시도해주세요.", null, null);
            }
        }

        /// <summary>
        /// 빈 값을 '-'로 대체
        /// </summary>
        /// <param name="str">추출된 값</param>
        /// <returns></returns>
        private string StrToHighpon(string str)
        {
            // Only blank or whitespace-only values are replaced. Any other value is returned
            // untrimmed, so "  " becomes "-" while " abc" stays " abc".
            string Highphon = str;

            if (Highphon.Trim().Equals(string.Empty)) Highphon = "-";

            return Highphon;
        }

        /// <summary>
        /// 전화번호 Validation
        /// </summary>
        /// <param name="num">전화번호</param>
        /// <returns></returns>
        private string check_num(string num)
        {
            string res = string.Empty;
            res = num.Trim();

            try
            {
                if (num.Contains('-') == false)
                {
                    if (res.Length == 11)
                        res = res.Substring(0, 3) + '-' + res.Substring(3, 4) + '-' + res.Substring(7);
                    else if (res.Length == 10 && res.StartsWith("02"))
                        res = res.Substring(0, 2) + '-' + res.Substring(2, 4) + '-' + res.Substring(6);
                    else if (res.Length == 10)
                        res = res.Substring(0, 3) + '-' + res.Substring(3, 3) + '-' + res.Substring(6);
                    else if (res.Length == 9)
                        res = res.Substring(0, 2) + '-' + res.Substring(2, 3) + '-' + res.Substring(5);

                }
                return res;
            }
            catch
            {
                return res;
            }
        }

        #region ChartPercent / 검색 통계
        /// <summary>
        /// Builds the region chart when the toggle is on and collapses its column when it is off.
        /// Records from every bucket are grouped by the first space-separated word of their
        /// address, and only words containing "시" or "도" are kept. Those words are shortened to
        /// labels, and the five largest groups are shown with one "기타" row for the rest.
        /// </summary>
        private void ChartOpenClose()
        {
            if (ChartCheckd)
            {
                // Widens the chart column before the series are built, so the area is visible even
                // if building fails.
                ChartColumnWidth = "332";
                SeriesCollection = new SeriesCollection();
                SeriesCollection2 = new SeriesCollection();
                try
                {
                    int c = 0;
                    SeriesCollection S2 = new SeriesCollection();

                    List<Coupanginfo> Temp = new List<Coupanginfo>();
                    // Every bucket is flattened into one list, so the chart covers all pages and
                    // not just the visible one.
                    foreach (ObservableCollection<Coupanginfo> stores in Allstores)
                    {
                        foreach (Coupanginfo coupang in stores)
                            Temp.Add(coupang);
                    }

                    // For "서울특별시 강남구" the first word is "서울특별시". An empty address yields "", which
                    // fails the region test below.
                    IEnumerable<string> Assigned = Temp.Select(_Tmp => _Tmp.Addr.Split(' ')[0].Trim());
                    Assigned = Assigned.Distinct();
                    Dictionary<string, int> storeKinds = new Dictionary<string, int>();

                    foreach (string Cate in Assigned)
                    {
                        // A word containing either character counts as a region. This includes
                        // city names such as "수원시" when an address has no province word.
                        if (Cate.IndexOf("시") != -1 || Cate.IndexOf("도") != -1)
                        {
                            // Counts the records whose first address word equals this raw
                            // spelling. Merging of spellings that share a label happens after
                            // shortening.
                            int code = Temp.Where(C => Cate == C.Addr.Split(' ')[0].Trim()).Count();
                            // Long region names are shortened to chart labels. Two raw spellings
                            // can map to the same label, for example "서울특별시" and "서울시" both become
                            // "서울". In that case the second group's count is added to the first.
                            string Cat = Cate.Replace("서울특별시", "서울")
                                             .Replace("서울시", "서울")
                                             .Replace("충청북도", "충북")
                                             .Replace("충청남도", "충남")
                                             .Replace("경상남도", "경남")
                                             .Replace("경상북도", "경북")
                                             .Replace("전라북도", "전북")
                                             .Replace("전라남도", "전남")
                                             .Replace("울산광역시", "울산")
                                             .Replace("부산광역시", "부산")
                                             .Replace("인천광역시", "인천")
                                             .Replace("대구광역시", "대구")
                                             .Replace("대전광역시", "대전")
                                             .Replace("광주광역시", "광주")
                                             .Replace("세종특별자치시", "세종")
                                             .Replace("제주특별자치도", "제주")
                                             .Replace("춘천시", "춘천")
                                             .Replace("수원시", "수원")
                                             .Replace("경기도", "경기")
                                             .Replace("강원도", "강원")
                                             .Replace("성남시", "성남")
                                             .Replace("안양시", "안양")
                                             .Replace("안산시", "안산")
                                             .Replace("용인시", "용인");
                            if (storeKinds.ContainsKey(Cat)) { storeKinds[Cat] += code; continue; }
                            storeKinds.Add(Cat, code);
                        }
                    }

                    // From here c counts the groups seen so far, largest first.
                    c = 0;
                    int sum = 0;
                    #region 5개 초과는 기타로 처리
                    // The first five groups by count get their own row and the rest are summed.
                    // With counts 40, 30, 20, 10, 5, 3 and 2, five rows are drawn and 기타 shows 5.
                    foreach (KeyValuePair<string, int> item in storeKinds.OrderByDescending(key => key.Value))
                    {
                        if (c < 5)
                        {
                            Module_Main._MainWindow.Dispatcher.Invoke(new Action(() =>
                            {
                                // The label puts the name before the value, for example "서울(40)",
                                // because a row series carries its value in X.
                                S2.Add(new RowSeries
                                {
                                    Title = item.Key,
                                    Values = new ChartValues<LiveCharts.Defaults.ObservableValue> { new LiveCharts.Defaults.ObservableValue(item.Value) },
                                    LabelPoint = chartPoint => string.Format("{1}({0})", chartPoint.X, item.Key),
                                    DataLabels = true,
                                    FontWeight = FontWeights.Regular,
                                    StrokeThickness = 0,
                                    Stroke = null,
                                    RowPadding = 15,
                                    Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFFFFF"))
                                });
                            }));
                        }
                        else
                        {
                            sum += item.Value;
                        }
                        c++;
                    }
                    #endregion
                    // The 기타 row is always added, with 0 when there are five groups or fewer.
                    Module_Main._MainWindow.Dispatcher.Invoke(new Action(() =>
                    {
                        S2.Add(new RowSeries
                        {
                            Title = "기타",
                            Values = new ChartValues<LiveCharts.Defaults.ObservableValue> { new LiveCharts.Defaults.ObservableValue(sum) },
                            LabelPoint = chartPoint => string.Format("기타({0})", chartPoint.X),
                            DataLabels = true,
                            FontWeight = FontWeights.Regular,
                            StrokeThickness = 0,
                            Stroke = null,
                            RowPadding = 15,
                            Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFFFFF"))
                        });
                    }));

                    // Assigning the whole collection raises the change notification that rebinds
                    // the chart.
                    SeriesCollection2 = S2;
                }
                catch (Exception ex)
                {
                    // Shows the exception text and leaves the chart column widened.
                    MessageBox.Show(ex.ToString());
                }
            }
            else if (ChartCheckd == false)
            {
                // Unchecking only collapses the column. The series stay until the chart is opened
                // again.
                ChartColumnWidth = "0";
            }
        }
        #endregion

        #region SelectCateGory 시/도 목록
        /// <summary>
        /// Posts a location query and collects the values of the field named by retkeyword from
        /// each "data" entry, without duplicates and in first-seen order. A value containing commas
        /// is split on commas; otherwise one containing dots is split on dots. For example "a,b"
        /// adds "a" and "b", and a later "b" is ignored. Returns null, after showing the exception
        /// text, on an empty reply or any exception.
        /// </summary>
        private List<string> SelectCateGory(string keyword, string retkeyword)
        {
            try
            {
                List<string> res = new List<string>();
                Dictionary<string, string> data = new Dictionary<string, string>();
                data.Add("dbControl", "getLocationSi3");
                data.Add("si", HttpUtility.HtmlEncode(keyword));
                // This request uses Encoding.Default, while the district request uses UTF-8.
                string js = WebControllor.POST(data, "http://work.regiondata.example/lib/control.siso", null, null, Encoding.Default, null, "");
                // An empty reply means no list at all, and the caller receives null instead of an
                // empty list.
                if (js.Equals(string.Empty)) return null;
                JObject o = JObject.Parse(js);

                // A reply without "data" returns an empty list, which the constructor turns into
                // combos holding only "전체".
                if (o["data"] != null)
                {
                    foreach (JToken k in o["data"])
                    {
                        if (k[retkeyword].ToString().Contains(","))
                        {
                            string[] strarray = k[retkeyword].ToString().Split(',');
                            foreach (string s in strarray)
                            {
                                if (!res.Contains(s))
                                {
                                    res.Add(s);
                                }
                            }
                        }
                        else if (k[retkeyword].ToString().Contains("."))
                        {
                            string[] strarray = k[retkeyword].ToString().Split('.');
                            foreach (string s in strarray)
                                if (!res.Contains(s))
                                    res.Add(s);
                        }
                        else
                        {
                            if (!res.Contains(k[retkeyword].ToString()))
                                res.Add(k[retkeyword].ToString());
                        }
                    }
                }
                return res;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
                return null;
            }
        }
        #endregion

        #region GuCombobox 시/도-구/군 목록
        /// <summary>
        /// Refills the district combo for the selected city. Choosing "전체" leaves just the "전체"
        /// entry. Otherwise the city name is sent, and each new district name from the reply is
        /// added after "전체". The request runs synchronously on the thread that executes the
        /// command.
        /// </summary>
        private void GuCombobox()
        {
            string Category = SiComboboxList[SiComboboxIndex].item;

            if (Category.Equals("전체"))
            {
                Category = "";
                GuComboboxList.Clear();
                Comboboxinfo temp = new Comboboxinfo();
                temp.item = "전체";
                GuComboboxList.Add(temp);
                GuComboboxIndex = 0;
            }

            // Category is empty only after the "전체" branch above, which has already reset the
            // list.
            if (Category.Equals(string.Empty)) return;

            GuComboboxList.Clear();
            Comboboxinfo temp2 = new Comboboxinfo();
            temp2.item = "전체";
            GuComboboxList.Add(temp2);
            GuComboboxIndex = 0;

            Dictionary<string, string> Param = new Dictionary<string, string>();
            Encoding utf8 = Encoding.UTF8;
            // The city name is percent-encoded byte by byte from its UTF-8 form in uppercase hex,
            // so "A" (0x41) becomes "%41".
            byte[] utf8Bytes = utf8.GetBytes(Category);
            string encodedSi = "";
            foreach (byte b in utf8Bytes)
            {
                encodedSi += "%" + String.Format("{0:X}", b);
            }
            Dictionary<string, string> data = new Dictionary<string, string>()
            {
                { "dbControl", "getLocationSiGunGu3" },
                { "si", encodedSi },
            };

            var res = WebControllor.POST(data, "http://work.regiondata.example/lib/control.siso", null, null, Encoding.UTF8, null, "");
            // A failed request comes back empty and leaves the list with just "전체".
            if (string.IsNullOrEmpty(res)) return;

            JObject o = JObject.Parse(res);
            // A reply of "N" leaves the list with just "전체".
            if (o["result"].ToString().Equals("N"))
            {

            }
            else
            {
                foreach (JToken k in o["data"])
                {
                    // Param records names already added, so a district repeated in the reply
                    // appears once.
                    if (!Param.ContainsKey(k["gungu"].ToString()))
                    {
                        // The first name containing "광역시" ends the method, keeping the districts
                        // added before it.
                        if (k["gungu"].ToString().Contains("광역시")) return;
                        if (!GuComboboxList.Contains(temp2))
                            GuComboboxList.Add(temp2);

                        Comboboxinfo temp = new Comboboxinfo();
                        temp.item = k["gungu"].ToString();
                        GuComboboxList.Add(temp);
                        Param.Add(k["gungu"].ToString(), "0");
                    }
                }
            }
        }
        #endregion

        #region init 초기화
        /// <summary>
        /// Resets the page after confirmation. thr and store are the search thread and the visible
        /// page passed in by ResetCommand. The thread is aborted without waiting, then the filters,
        /// lists, texts and chart state are cleared. If no rows are visible, only a message is
        /// shown.
        /// </summary>
        private void init(Thread thr, ObservableCollection<Coupanginfo> store)
        {
            if (StoreList.Count < 1)
            {
                Module_Main.ShowMessageBox(null, "초기화 할 데이터가 없습니다", null, null);
                return;
            }
            else
            {
                Module_Main.ShowMessageBoxYesNo(null, "현재 페이지를 초기화 하겠습니까?", null, null);

                if (Module_Main.MessageBox)
                {
                    if (thr != null && thr.IsAlive) thr.Abort();
                    SiComboboxIndex = 0;
                    GuComboboxIndex = 0;
                    // store is the collection the grid currently shows, which may be a bucket of
                    // Allstores. It is emptied before Allstores itself is replaced.
                    store.Clear();
                    TempStore.Clear();

                    // The pager is left empty, without navigation buttons, until the next search
                    // builds it again.
                    PageList = new ObservableCollection<Page>();
                    Allstores = new List<ObservableCollection<Coupanginfo>>();
                    StoreList = new ObservableCollection<Coupanginfo>();

                    Product.Clear();

                    SerachTitle = string.Empty;
                    CorpChecked = false;
                    TelChecked = false;
                    SearchStateText = string.Empty;
                    TotalSearchCount = "0";

                    ChartColumnWidth = "0";
                    ChartCheckd = false;
                    // Clears the confirmation answer so a later prompt does not start from yes.
                    Module_Main.MessageBox = false;
                }
            }
        }
        #endregion

        #region SaveExc 엑셀 저장
        /// <summary>
        /// Exports TempStore, every kept record of the last search across all pages, to a CSV file
        /// on the desktop. The file name carries a yyyyMMddHHmmss timestamp and the record count.
        /// The header row lists the eight columns in the order Excel writes them.
        /// </summary>
        private void SaveExc()
        {
            try
            {
                // An empty TempStore, before any search or after a reset, only shows a message.
                if (!(TempStore.Count > 0))
                {
                    Module_Main.ShowMessageBox(null, "저장할 항목이 없습니다.", null, null);
                    return;
                }

                string stringJson = "[";
                foreach (Coupanginfo shop in TempStore)
                {
                    if (stringJson != "[")
                    {
                        stringJson += ",";
                    }
                    stringJson += "{\"companyname\":\"" + shop.CompanyName.ToString().Replace(',', ' ').Trim() + "\",\"ceo\":\"" + shop.CEO.ToString().Replace(',', '|').Trim() + "\",\"worknum\":\"" + shop.WorkNum.ToString() + "\",\"webnum\":\"" + shop.WebNum.ToString() + "\",\"tel\":\"" + shop.Tel.ToString() + "\",\"email\":\"" + shop.Email.ToString() + "\",\"addr\":\"" + shop.Addr.ToString().Replace(',', ' ').Trim() + "\",\"url\":\"" + shop.URL.ToString() + "\"}";
                }
                stringJson += "]";


                // TempStore.ToList() passes a copy, so the export writes the records present at
                // this moment.
                Excel(TempStore.ToList(), "[오픈마켓 판매자 수집기_쿠팡일반_" + DateTime.Now.ToString("yyyyMMddHHmmss").Replace('.', ' ').Replace(':', ' ') + "] " + TempStore.Count.ToString() + "개", "상호,대표자명,사업자번호,통신판매업번호,연락처,이메일,주소,URL\n");

            }
            catch (Exception e)
            {
                // Failures from opening or writing the file end up here, for example when the file
                // is open in another program.
                Console.WriteLine(e.ToString());
                Module_Main.ShowMessageBox(null, "추출내용을 저장하지 못했습니다. 파일이 열려 있는지 확인 후 다시시도해주세요.", null, null);
            }
        }
        #endregion

        #region Excel - 실제 저장 함수
        /// <summary>
        /// Writes one line per record to a .csv file on the desktop, after removing "*" and "."
        /// from the name. FileMode.Create replaces an existing file of the same name, and the text
        /// is written in Encoding.Default.
        /// </summary>
        public void Excel(List<Coupanginfo> infoList, string filename, string columNames)
        {
            FileStream fs = new FileStream(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory), filename.Replace("*", "").Replace(".", "")) + ".csv", System.IO.FileMode.Create, System.IO.FileAccess.Write);
            StreamWriter sw = new StreamWriter(fs, Encoding.Default);
            sw.Write(columNames);

            foreach (var Coupang in infoList)
            {
                string lines = string.Empty;

                #region lines - 추출 항목 텍스트
                // Commas inside the name and address become spaces, and commas inside the CEO
                // become "|", so they cannot split a field into extra columns. For example, a name
                // "A,B" is written as "A B". The other fields are written as stored.
                lines = lines + Coupang.CompanyName.Replace(',', ' ').Trim() + ",";
                lines = lines + Coupang.CEO.Replace(',', '|').Trim() + ",";
                lines = lines + Coupang.WorkNum + ",";
                lines = lines + Coupang.WebNum + ",";
                lines = lines + Coupang.Tel + ",";
                lines = lines + Coupang.Email + ",";
                lines = lines + Coupang.Addr.Replace(',', ' ').Trim() + ",";
                // Each line ends with a comma before the newline, which leaves an empty ninth
                // column.
                lines = lines + Coupang.URL + ",";
                lines += "\n";
                #endregion
                sw.Write(lines);
            }

            // The writer is closed before the stream, which flushes its buffered text into the
            // file.
            sw.Close();
            fs.Close();
            Module_Main.ShowMessageBox(null, "[쿠팡일반]탭 추출내용이 바탕화면에 저장되었습니다.", null, null);
        }
        #endregion

        #region ChagePage 바인딩
        /// <summary>
        /// Handles clicks on the pager strip and points StoreList at the chosen bucket. A button is
        /// highlighted exactly when its BackColor is "#eba903"; any other value, whatever its
        /// spelling, counts as not highlighted. Page n shows Allstores[n - 1], and clicks are
        /// ignored while a search is running.
        /// </summary>
        private void ChagePage(object p)
        {
            if (p == null) return;
            Page pages = p as Page;
            if (pages.IDX == "...") return;
            if (Module_Main.IsWorking((int)THREAD_STATE.Working)) return;

            if (pages.IDX == "◀◀")
            {
                // PageList[2] is the lowest page button. If it is page 1 and highlighted, the
                // first page is already shown.
                if (Int32.Parse(PageList[2].IDX) <= 1 && PageList[2].BackColor == "#eba903")
                {
                    Module_Main.ShowMessageBox("", "첫번째 페이지입니다.", null, null);
                }
                else
                {
                    for (int i = 0; i < PageList.Count(); i++)
                        PageList[i].BackColor = "Transparent";

                    PageList.Clear();
                    Page temp2 = new Page();
                    temp2.Visible1 = "Hidden";
                    temp2.Visible2 = "Visible";
                    temp2.Width = "0";
                    temp2.Width1 = "Auto";
                    temp2.Height1 = "Auto";
                    temp2.Path = "/Resources/Ico_fast_arrow_left.png";
                    temp2.IDX = "◀◀";
                    PageList.Add(temp2);

                    temp2 = new Page();
                    temp2.IDX = "◀";
                    temp2.Visible1 = "Hidden";
                    temp2.Visible2 = "Visible";
                    temp2.Width = "0";
                    temp2.Width1 = "5";
                    temp2.Height1 = "10";
                    temp2.Path = "/Resources/pager_left_left.png";
                    PageList.Add(temp2);

                    // Rebuilds the strip with pages 1 up to LastPage, at most five, with page 1
                    // highlighted. With LastPage 8 the strip shows 1 to 5.
                    for (int i = 1; i <= LastPage; i++)
                    {
                        temp2 = new Page();
                        if (i == 1)
                            temp2.BackColor = "#eba903";
                        else
                        {
                            if (i > 5)
                                break;
                            temp2.BackColor = "Trasparent";
                        }
                        temp2.IDX = i.ToString();
                        PageList.Add(temp2);
                    }

                    temp2 = new Page();
                    temp2.IDX = "▶";
                    temp2.Visible1 = "Hidden";
                    temp2.Visible2 = "Visible";
                    temp2.Width = "0";
                    temp2.Width1 = "5";
                    temp2.Height1 = "10";
                    temp2.Path = "/Resources/pager_left_lright.png";
                    PageList.Add(temp2);

                    temp2 = new Page();
                    temp2.IDX = "▶▶";
                    temp2.Visible1 = "Hidden";
                    temp2.Visible2 = "Visible";
                    temp2.Width = "0";
                    temp2.Width1 = "Auto";
                    temp2.Height1 = "Auto";
                    temp2.Path = "/Resources/Ico_fast_arrow_right.png";
                    temp2.border = "1,1,1,1";
                    PageList.Add(temp2);

                    StoreList = Allstores[0];
                }
            }
            else if (pages.IDX == "▶▶")
            {
                // PageList[Count - 3] is the highest page button. If it has reached LastPage and
                // is highlighted, the last page is already shown.
                if (Int32.Parse(PageList[PageList.Count() - 3].IDX) >= LastPage && PageList[PageList.Count() - 3].BackColor == "#eba903")
                {
                    Module_Main.ShowMessageBox("", "마지막 페이지입니다.", null, null);
                }
                else
                {
                    for (int i = 0; i < PageList.Count(); i++)
                        PageList[i].BackColor = "Transparent";

                    PageList.Clear();
                    Page temp2 = new Page();
                    temp2.Visible1 = "Hidden";
                    temp2.Visible2 = "Visible";
                    temp2.Width = "0";
                    temp2.Width1 = "Auto";
                    temp2.Height1 = "Auto";
                    temp2.Path = "/Resources/Ico_fast_arrow_left.png";
                    temp2.IDX = "◀◀";
                    PageList.Add(temp2);

                    temp2 = new Page();
                    temp2.IDX = "◀";
                    temp2.Visible1 = "Hidden";
                    temp2.Visible2 = "Visible";
                    temp2.Width = "0";
                    temp2.Width1 = "5";
                    temp2.Height1 = "10";
                    temp2.Path = "/Resources/pager_left_left.png";
                    PageList.Add(temp2);

                    // Shows the last five pages ending at LastPage, skipping numbers below 1, with
                    // LastPage highlighted. LastPage 8 gives 4 to 8, and LastPage 3 gives 1 to 3.
                    for (int i = LastPage - 4; i <= LastPage; i++)
                    {
                        temp2 = new Page();
                        if (i == LastPage)
                            temp2.BackColor = "#eba903";
                        else
                        {
                            if (i < 1) continue;
                            temp2.BackColor = "Trasparent";
                        }
                        temp2.IDX = i.ToString();
                        PageList.Add(temp2);
                    }

                    temp2 = new Page();
                    temp2.IDX = "▶";
                    temp2.Visible1 = "Hidden";
                    temp2.Visible2 = "Visible";
                    temp2.Width = "0";
                    temp2.Width1 = "5";
                    temp2.Height1 = "10";
                    temp2.Path = "/Resources/pager_left_lright.png";
                    PageList.Add(temp2);

                    temp2 = new Page();
                    temp2.IDX = "▶▶";
                    temp2.Visible1 = "Hidden";
                    temp2.Visible2 = "Visible";
                    temp2.Width = "0";
                    temp2.Width1 = "Auto";
                    temp2.Height1 = "Auto";
                    temp2.Path = "/Resources/Ico_fast_arrow_right.png";
                    temp2.border = "1,1,1,1";
                    PageList.Add(temp2);

                    StoreList = Allstores[LastPage - 1];
                }
            }
            else if (pages.IDX == "◀")
            {
                // The first-page test matches the one for ◀◀.
                if (Int32.Parse(PageList[2].IDX) <= 1 && PageList[2].BackColor == "#eba903")
                {
                    Module_Main.ShowMessageBox("", "첫번째 페이지입니다.", null, null);
                }
                else if (PageList[2].BackColor != "#eba903")
                {
                    // When the lowest button is not highlighted, ◀ moves the highlight one button lower
                    // within the strip. The scan runs from the highest button down and selects the
                    // button just below the current one.
                    int check = 0;
                    // With strip 4 to 8 and 6 highlighted, the scan clears 8 and 7, clears 6 and
                    // sets check to 1, then highlights 5 and shows Allstores[4]. Index 2 is
                    // outside the scan and is left to the fallback below.
                    for (int i = PageList.Count() - 3; i >= 3; i--)
                    {
                        if (PageList[i].BackColor == "#eba903")
                        {
                            PageList[i].BackColor = "Transparent";
                            check = 1;
                        }
                        else if (check != 1)
                        {
                            PageList[i].BackColor = "Transparent";
                        }
                        else
                        {
                            check = 2;
                            PageList[i].BackColor = "#eba903";
                            StoreList = Allstores[Int32.Parse(PageList[i].IDX) - 1];
                        }
                    }

                    // If no lower button was found, selection falls back to the lowest button.
                    if (check != 2)
                    {
                        PageList[2].BackColor = "#eba903";
                        StoreList = Allstores[Int32.Parse(PageList[2].IDX) - 1];
                    }
                }
                else
                {
                    #region TopList - 페이지 버튼 Over 처리
                    for (int i = 0; i < PageList.Count(); i++)
                        PageList[i].BackColor = "Transparent";
                    // Otherwise the strip slides back by one: the highest
                    // button is dropped and the page before the lowest is inserted and selected.
                    PageList.RemoveAt(PageList.Count - 3);

                    Page temp = new Page();
                    // The new button is one below the current lowest. Strip 4 to 8 with 4
                    // highlighted becomes 3 to 7 with 3 highlighted, showing Allstores[2].
                    temp.IDX = (Int32.Parse(PageList[2].IDX) - 1).ToString();
                    temp.BackColor = "#eba903";
                    PageList.Insert(2, temp);
                    StoreList = Allstores[Int32.Parse(temp.IDX) - 1];
                    #endregion
                }
            }
            else if (pages.IDX == "▶")
            {
                // The last-page test matches the one for ▶▶.
                if (Int32.Parse(PageList[PageList.Count - 3].IDX) >= LastPage && PageList[PageList.Count - 3].BackColor == "#eba903")
                {
                    Module_Main.ShowMessageBox("", "마지막 페이지입니다.", null, null);
                }
                else if (PageList[PageList.Count - 3].BackColor != "#eba903")
                {
                    int check = 0;
                    // ▶ mirrors ◀. When the highest button is not highlighted, the highlight moves to
                    // the next button within the strip.
                    for (int i = 2; i <= PageList.Count() - 4; i++)
                    {
                        if (PageList[i].BackColor == "#eba903")
                        {
                            PageList[i].BackColor = "Transparent";
                            check = 1;
                        }
                        else if (check != 1)
                        {
                            PageList[i].BackColor = "Transparent";
                        }
                        else
                        {
                            check = 2;
                            PageList[i].BackColor = "#eba903";
                            StoreList = Allstores[Int32.Parse(PageList[i].IDX) - 1];
                        }
                    }

                    if (check != 2)
                    {
                        PageList[PageList.Count() - 3].BackColor = "#eba903";
                        StoreList = Allstores[Int32.Parse(PageList[PageList.Count - 3].IDX) - 1];
                    }
                }
                else
                {
                    #region TopList - 페이지 버튼 Over 처리
                    for (int i = 0; i < PageList.Count(); i++)
                        PageList[i].BackColor = "Transparent";
                    // Slides the strip forward by one: the lowest button is dropped, and the page
                    // after the highest is added and selected. Strip 1 to 5 with 5 highlighted
                    // becomes 2 to 6 with 6 highlighted.
                    PageList.RemoveAt(2);


                    Page temp = new Page();
                    temp.IDX = (Int32.Parse(PageList[PageList.Count - 3].IDX) + 1).ToString();
                    temp.BackColor = "#eba903";
                    PageList.Insert(PageList.Count - 2, temp);
                    StoreList = Allstores[Int32.Parse(temp.IDX) - 1];
                    #endregion
                }
            }
            else
            {
                // A numbered button is selected directly. Clicking "3" highlights it and shows
                // Allstores[2], the 101st to 150th kept records.
                for (int i = 0; i < PageList.Count(); i++)
                    PageList[i].BackColor = "Transparent";

                pages.BackColor = "#eba903";
                StoreList = Allstores[Int32.Parse(pages.IDX) - 1];
            }
        }
        #endregion
    }
}
