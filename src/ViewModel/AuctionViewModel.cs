/*
 * Collects seller rows from a remote data server, pages them 50 at a time, charts them and exports
 * them to CSV for one tab of the WPF window. The constructor starts a background thread that loads
 * the category list into the combobox. StartCommand runs Search on a background thread kept in
 * Module_Main.Tab3_thr. Search asks for a total and a page count, fetches every page, filters rows
 * by phone prefix and corporate-name markers, and adds each kept row through the dispatcher to
 * TempStore, to a 50-row collection in Allstores and to the bound StoreList. ChagePage moves a
 * five-button window in PageList over Allstores. ChartOpenClose, SaveExc and init read or clear
 * that same shared state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using 오픈마켓판매자수집기.Model;
using LiveCharts.Defaults;
using LiveCharts;
using LiveCharts.Wpf;
using System.Windows.Input;
using HtmlAgilityPack;
using System.Collections.ObjectModel;
using System.Windows;
using System.Threading;
using Newtonsoft.Json.Linq;
namespace 오픈마켓판매자수집기.ViewModel
{
    #region 옥션 ViewModel
    /// <summary>
    /// Two kinds of thread write to the shared state. Search runs on a worker thread, but it
    /// changes the bound collections only inside Dispatcher.Invoke, so they are only modified on
    /// the UI thread. It sets the plain string and bool properties straight from the worker.
    /// </summary>
    public class AuctionViewModel : ObservableObject, IPageViewModel
    {
        #region Field/Proberty
        #region Field
        MainWindowModel _mainWindowModel;
        /// <summary>
        /// Rows added in the current run. The value _cnt / 50 is the zero-based index of the row's
        /// page in Allstores. For example, the 120th row arrives with _cnt = 119, so 119 / 50 = 2
        /// and it goes to Allstores[2], the page labelled "3".
        /// </summary>
        private int _cnt = 0;
        private int SP = -1;    // 시작페이지
        private int EP = -1;    // 끝페이지
        private int RCnt = -1;  // 결과갯수
        private double StarC = -1;  // 별점
        /// <summary>
        /// Worker thread that loads categories. It is created and started only in the constructor.
        /// </summary>
        Thread Back_thr = null;
        /// <summary>
        /// Bound width of the chart column. ChartOpenClose sets it to "332" to show the charts and
        /// to "0" to hide them, and Search and init set it back to "0".
        /// </summary>
        private string _ChartColumnWidth = "0";
        // 현재 화면에 보여지는 데이터 리스트
        private ObservableCollection<Auctioninfo> _StoreList = new ObservableCollection<Auctioninfo>();

        /// <summary>
        /// Every row of the current run, kept in arrival order across all pages. SaveExc exports
        /// from it and SearchCount is derived from its size. It is static, so every instance of the
        /// class shares one list. Search and init clear it.
        /// </summary>
        public static List<Auctioninfo> TempStore { get; set; } = new List<Auctioninfo>();

        private double _ac = 0;
        private bool _TelChecked = false;
        private bool _CorpChecked = false;
        private string _SerachTitle = null;

        /// <summary>
        /// Index 0 is always the "전체" entry, because the constructor adds it before the sorted
        /// categories. Search turns that entry into an empty category filter.
        /// </summary>
        private int _ComboboxIndex = 0;
        private ObservableCollection<Comboboxinfo> _ComboboxList = new ObservableCollection<Comboboxinfo>();

        private string _SPage = "1";
        private string _EPage = "1";
        private string _ReCnt = "50";   // 결과갯수
        /// <summary>
        /// UpDown switches these arrow strings between ▲ and ▼.
        /// </summary>
        private string _ReCntUD = "▲";   // 위아래 Text
        private string _StarUD = "▲";   // 위아래 Text

        /// <summary>
        /// Search clears this dictionary at the start of each run and init clears it on reset.
        /// </summary>
        Dictionary<string, int> Product = new Dictionary<string, int>();    // 제품코드, 제품코드 갯수

        // 차트박스 보이기여부
        private bool _ChartCheckd = false;

        /// <summary>
        /// One-based number of the highest page created by the append path in Search. Page 1 is
        /// made before any rows arrive and does not set it. While every row fits on page 1 it
        /// therefore stays -1, and it becomes 2 when the 51st row opens page 2. ChagePage uses it
        /// to limit ▶▶ and ◀◀.
        /// </summary>
        int LastPage = -1;
        /// <summary>
        /// Holds one collection per 50-row page, and the page labelled n is Allstores[n - 1].
        /// Search and init replace the list with a new instance rather than clearing it.
        /// </summary>
        public List<ObservableCollection<Auctioninfo>> Allstores = new List<ObservableCollection<Auctioninfo>>();    // 페이지별 리스트

        // 페이지 리스트
        private ObservableCollection<Page> _PageList = new ObservableCollection<Page>();

        // Listview 컬럼 너비
        private string _CompyNameWidth = "100";
        private string _CEOWidth = "80";
        private string _CateWidth = "80";
        private string _URLWidth = "120";
        private string _TelWidth = "100";
        private string _FAXWidth = "120";
        private string _EmailWidth = "120";
        private string _AddrWidth = "180";

        /// <summary>
        /// Selected row of the list view, where -1 means none. After every added row, Search sets
        /// it to the last index of StoreList.
        /// </summary>
        private int _SelIndex = -1;

        private string Work_Delay = "";

        // 검색중멘트
        private string _SearchStateText = string.Empty;

        // 검색 전체 갯수
        private string _SearchCount = "0";

        // 검색 합계 갯수
        private string _TotalSearchCount = "0";

        //검색 결과 시작버튼 체크여부
        private bool _StartCheck = false;

        #region 차트필드
        // 차트
        private LiveCharts.SeriesCollection _SeriesCollection = new LiveCharts.SeriesCollection();
        private LiveCharts.SeriesCollection _SeriesCollection2 = new LiveCharts.SeriesCollection();
        #endregion

        #endregion

        #region Proberty
        /// <summary>
        /// 현재 페이지뷰모델의 고유이름
        /// </summary>
        public string Name
        {
            get
            {
                // Returns a fixed string that names this page view model through
                // IPageViewModel.Name.
                return "AuctionViewModel";
            }
        }

        /// <summary>
        /// ChartColumn의 Width 바인딩
        /// </summary>
        public string ChartColumnWidth
        {
            get { return _ChartColumnWidth; }
            set
            {
                _ChartColumnWidth = value;
                // Only "0" and "332" are written in the shown code.
                OnPropertyChanged("ChartColumnWidth");
            }
        }

        /// <summary>
        /// 검색을 위한 Proberty
        /// </summary>
        public double ac
        {
            get { return _ac; }
            set
            {
                _ac = value;
                OnPropertyChanged("ac");
            }
        }

        /// <summary>
        /// 전화번호 체크여부
        /// </summary>
        public bool TelChecked
        {
            get { return _TelChecked; }
            set
            {
                // When true, Search keeps only rows whose first three phone characters are 010,
                // 011 or 017. A phone value shorter than three characters throws inside Search's
                // inner try and the row is skipped.
                _TelChecked = value;
                OnPropertyChanged("TelChecked");
            }
        }

        /// <summary>
        /// 기업체만 회사명에 ㈜가 있는지 체크
        /// </summary>
        public bool CorpChecked
        {
            get { return _CorpChecked; }
            set
            {
                // When true, Search keeps only rows whose od_mall text contains one of five
                // corporation markers. Every other row is dropped.
                _CorpChecked = value;
                OnPropertyChanged("CorpChecked");
            }
        }

        /// <summary>
        /// 상호명 or 카테고리 검색 Proberty
        /// </summary>
        public string SerachTitle
        {
            get { return _SerachTitle; }
            set
            {
                // Search sends this text URL-encoded as the od_mall word in its query. init sets
                // it to an empty string.
                _SerachTitle = value;
                OnPropertyChanged("SerachTitle");
            }
        }

        /// <summary>
        /// ComboBox 검색을 위한 Index Proberty
        /// </summary>
        public int ComboboxIndex
        {
            get { return _ComboboxIndex; }
            set
            {
                // Search reads ComboboxList[ComboboxIndex] once, before its first request. If it
                // runs before the constructor's thread has filled the list, the indexing throws
                // and Search's general catch shows the server-failure message.
                _ComboboxIndex = value;
                OnPropertyChanged("ComboboxIndex");
            }
        }

        /// <summary>
        /// 차트 보이기여부 Proberty
        /// </summary>
        public bool ChartCheckd
        {
            get { return _ChartCheckd; }
            set
            {
                // ChartOpenClose reads this flag when it runs: true builds both charts and false
                // hides the column.
                _ChartCheckd = value;
                OnPropertyChanged("ChartCheckd");
            }
        }

        /// <summary>
        /// 시잗페이지 프로퍼티
        /// </summary>
        public string SPage
        {
            get { return _SPage; }
            set
            {
                _SPage = value;
                RaisePropertyChanged("SPage");
            }
        }

        /// <summary>
        /// 끝페이지 프로퍼티
        /// </summary>
        public string EPage
        {
            get { return _EPage; }
            set
            {
                _EPage = value;
                RaisePropertyChanged("EPage");
            }
        }

        /// <summary>
        /// 결과갯수 프로퍼티
        /// </summary>
        public string ReCnt
        {
            get { return _ReCnt; }
            set
            {
                _ReCnt = value;
                RaisePropertyChanged("ReCnt");
            }
        }

        /// <summary>
        /// 결과갯수 위아래 프로퍼티
        /// </summary>
        public string ReCntUD
        {
            get { return _ReCntUD; }
            set
            {
                _ReCntUD = value;
                RaisePropertyChanged("ReCntUD");
            }
        }

        /// <summary>
        /// 별점 위아래 프로퍼티
        /// </summary>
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
        /// ComboBox 리스트 프로퍼티
        /// </summary>
        public ObservableCollection<Comboboxinfo> ComboboxList
        {
            get { return _ComboboxList; }
            set
            {
                _ComboboxList = value;
                OnPropertyChanged("ComboboxList");
            }
        }

        /// <summary>
        /// 현재 화면에 보여지는 리스트
        /// </summary>
        public ObservableCollection<Auctioninfo> StoreList
        {
            get { return _StoreList; }
            set
            {
                // The setter replaces the bound collection itself. Paging assigns one of the
                // Allstores collections here, so rows later added to that page collection show up
                // at once. While the rows are still on page 1, Search keeps this as a separate
                // collection that receives the same rows as Allstores[0].
                _StoreList = value;
                OnPropertyChanged("StoreList");
            }
        }

        /// <summary>
        /// 페이지 버튼 리스트 프로퍼티
        /// </summary>
        public ObservableCollection<Page> PageList
        {
            // PageList always has the same layout: index 0 is ◀◀, index 1 is ◀, the numbered
            // buttons follow, ▶ is at Count - 2 and ▶▶ is at Count - 1. Index 2 is therefore the
            // first numbered button and Count - 3 the last. Search and ChagePage index the list on
            // that basis.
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

        /// <summary>
        /// ListView 선택된 인덱스
        /// </summary>
        public int SelIndex
        {
            get
            {
                return _SelIndex;
            }
            set
            {
                // Search writes this through the dispatcher after every row, so the selection
                // follows the newest row of the visible page.
                _SelIndex = value;
                OnPropertyChanged("SelIndex");
            }
        }

        /// <summary>
        /// 리스트뷰 컬럼 사이즈 Proberty
        /// </summary>
        public string CompyNameWidth
        {
            get { return _CompyNameWidth; }
            set
            {
                // SizeChange writes all eight width properties. Until it first runs, each keeps
                // its initial value.
                _CompyNameWidth = value;
                OnPropertyChanged("CompyNameWidth");
            }
        }

        /// <summary>
        /// 리스트뷰 컬럼 사이즈 Proberty
        /// </summary>
        public string CEOWidth
        {
            get { return _CEOWidth; }
            set
            {
                _CEOWidth = value;
                OnPropertyChanged("CEOWidth");
            }
        }

        /// <summary>
        /// 리스트뷰 컬럼 사이즈 Proberty
        /// </summary>
        public string CateWidth
        {
            get { return _CateWidth; }
            set
            {
                _CateWidth = value;
                OnPropertyChanged("CateWidth");
            }
        }

        /// <summary>
        /// 리스트뷰 컬럼 사이즈 Proberty
        /// </summary>
        public string URLWidth
        {
            get { return _URLWidth; }
            set
            {
                _URLWidth = value;
                OnPropertyChanged("URLWidth");
            }
        }

        /// <summary>
        /// 리스트뷰 컬럼 사이즈 Proberty
        /// </summary>
        public string TelWidth
        {
            get { return _TelWidth; }
            set
            {
                _TelWidth = value;
                OnPropertyChanged("TelWidth");
            }
        }

        /// <summary>
        /// 리스트뷰 컬럼 사이즈 Proberty
        /// </summary>
        public string FAXWidth
        {
            get { return _FAXWidth; }
            set
            {
                _FAXWidth = value;
                OnPropertyChanged("FAXWidth");
            }
        }

        /// <summary>
        /// 리스트뷰 컬럼 사이즈 Proberty
        /// </summary>
        public string EmailWidth
        {
            get { return _EmailWidth; }
            set
            {
                _EmailWidth = value;
                OnPropertyChanged("EmailWidth");
            }
        }

        /// <summary>
        /// 리스트뷰 컬럼 사이즈 Proberty
        /// </summary>
        public string AddrWidth
        {
            get { return _AddrWidth; }
            set
            {
                _AddrWidth = value;
                OnPropertyChanged("AddrWidth");
            }
        }


        /// <summary>
        /// 검색진행 체크여부
        /// </summary>
        public bool StartCheck
        {
            get { return _StartCheck; }
            set
            {
                // Search sets this to false on every finish or failure path it handles, and
                // AuctionExeStop sets it to false after a confirmed stop.
                _StartCheck = value;
                OnPropertyChanged("StartCheck");
            }
        }

        /// <summary>
        /// 검색 멘트
        /// </summary>
        public string SearchStateText
        {
            get { return _SearchStateText; }
            set
            {
                // Holds the status text for the user: "※ 추출중" during a run, "※ 추출완료" or "※ 추출중지"
                // at the end, and empty after a failure or a reset.
                _SearchStateText = value;
                OnPropertyChanged("SearchStateText");
            }
        }

        /// <summary>
        /// 상세 검색갯수
        /// </summary>
        public string SearchCount
        {
            get { return _SearchCount; }
            set
            {
                // Holds the running row number as plain digits. Search sets it from the worker
                // thread just before the row is added, so it reads TempStore.Count + 1.
                _SearchCount = value;
                OnPropertyChanged("SearchCount");
            }
        }

        /// <summary>
        /// 전체 검색갯수
        /// </summary>
        public string TotalSearchCount
        {
            get { return _TotalSearchCount; }
            set
            {
                // The same number with thousands grouping. For example, a SearchCount of "1234"
                // becomes "1,234".
                _TotalSearchCount = value;
                OnPropertyChanged("TotalSearchCount");
            }
        }

        /// <summary>
        /// 카테고리별 차트 Proberty
        /// </summary>
        public LiveCharts.SeriesCollection SeriesCollection
        {
            get { return _SeriesCollection; }
            set
            {
                // ChartOpenClose assigns a new collection here rather than adding to the old one.
                // The setter then raises the change notification so the category chart rebinds.
                _SeriesCollection = value;
                RaisePropertyChanged("SeriesCollection");
            }
        }

        /// <summary>
        /// 지역별 차트 Proberty
        /// </summary>
        public LiveCharts.SeriesCollection SeriesCollection2
        {
            get { return _SeriesCollection2; }
            set
            {
                // Holds the region chart. It is replaced as a whole by ChartOpenClose, just like
                // SeriesCollection.
                _SeriesCollection2 = value;
                RaisePropertyChanged("SeriesCollection2");
            }
        }

        #endregion
        #endregion

        public AuctionViewModel(MainWindowModel mainWindowModel)
        {
            _mainWindowModel = mainWindowModel;
            // The chart column width starts at "0", so the charts stay hidden until ChartOpenClose
            // runs with the flag set.
            ChartCheckd = false;    // 실행됐을 때 차트창 감추기

            // 옥션 카테고리 가져오기
            Back_thr = new Thread(() => 
            {
                try
                {
                    // Asks the server for this tab's category rows. The od_class keyword is sent
                    // with the fixed word used across this view model.
                    JObject jss = WebControllor.ServerSender("http://seller-data.example/lib/control.siso", string.Format("&dbControl={0}&keyword={1}&word={2}", "setMallDataCateListCnt", "od_class", "옥션"));
                    List<string> Sort_STR = new List<string>();
                    // Each element of the data array is one category row. Rows with an empty
                    // od_cate value are skipped, and duplicates are kept as they come.
                    foreach (var item in jss["data"])
                    {
                        if (!item["od_cate"].ToString().Equals(string.Empty))
                        {
                            Sort_STR.Add(item["od_cate"].ToString());
                        }
                    }

                    // Sorts with the default string comparer, so the combobox shows the categories
                    // in that order after the "전체" entry.
                    Sort_STR.Sort();

                    // ComboboxList is bound to the UI, so it is filled on the dispatcher thread.
                    // "전체" is added first and therefore sits at index 0.
                    Module_Main._MainWindow.Dispatcher.Invoke(new Action(delegate
                    {
                        var S = new Comboboxinfo();
                        S.item = "전체";
                        ComboboxList.Add(S);

                        foreach (var Cate in Sort_STR)
                        {
                            var tp = new Comboboxinfo();
                            tp.item = Cate;
                            ComboboxList.Add(tp);
                        }
                    }));
                }
                catch (Exception)
                {
                    // Any failure, from the request or from reading the response, ends here. The
                    // list stays empty, because entries are only added after the whole response
                    // has been read.
                    Module_Main.ShowMessageBox(null, "카테고리를 불러오는데 실패하였습니다.");
                }
            });

            // As a background thread it does not keep the process alive once the window closes.
            Back_thr.IsBackground = true;
            Back_thr.Start();
        }

        /// <summary>
        /// Recomputes the eight list view column widths from the current width of the main window.
        /// Each width is stored as a string so it can be bound to the view.
        /// </summary>
        public void SizeChange()
        {
            // The list area is taken as 82% of the window width, and the
            // column shares add up to 0.96 of that. Example: width 1000 → w 820, address column
            // 155.8.
            double width = Module_Main._MainWindow.ActualWidth;
            double w = 0.82 * width;

            CompyNameWidth = (w * .11).ToString();
            CEOWidth = (w * .08).ToString();
            CateWidth = (w * .08).ToString();
            URLWidth = (w * .13).ToString();
            TelWidth = (w * .11).ToString();
            FAXWidth = (w * .13).ToString();
            EmailWidth = (w * .13).ToString();
            AddrWidth = (w * .19).ToString();
        }

        /// <summary>
        /// 결과갯수(R) / 별점(S) 위아래 표시 전환
        /// </summary>
        /// <param name="Type">R=결과갯수 / S=별점</param>
        private void UpDown(string Type)
        {
            // Any Type other than "R" or "S" leaves both arrow strings unchanged.
            if (Type == "R")
            {
                if (ReCntUD == "▲") ReCntUD = "▼";
                else ReCntUD = "▲";
            }

            if (Type == "S")
            {
                if (StarUD == "▲") StarUD = "▼";
                else StarUD = "▲";
            }
        }

        #region ICommand과 Method
        #region ICommand
        private ICommand _ChartMapCommand;

        public ICommand ChartMapCommand
        {
            get
            {
                // Each command is created on first read and then cached, so the view always binds
                // to one instance of it.
                if (_ChartMapCommand == null)
                {
                    _ChartMapCommand = new RelayCommand((param) => ChartOpenClose());
                }
                return _ChartMapCommand;
            }
        }

        private ICommand _StartCommand;

        public ICommand StartCommand
        {
            get
            {
                if (_StartCommand == null)
                {
                    _StartCommand = new RelayCommand((param) => AuctionExe());
                }
                return _StartCommand;
            }
        }

        private ICommand _StopCommand;

        public ICommand StopCommand
        {
            get
            {
                if (_StopCommand == null)
                {
                    _StopCommand = new RelayCommand((param) => AuctionExeStop());
                }
                return _StopCommand;
            }
        }

        private ICommand _ResetCommand;

        public ICommand ResetCommand
        {
            get
            {
                if (_ResetCommand == null)
                {
                    // Reads Module_Main.Tab3_thr and StoreList when the command runs, not when it
                    // is created. A search thread started later is therefore the one that init
                    // stops.
                    _ResetCommand = new RelayCommand((param) => init(Module_Main.Tab3_thr, StoreList));
                }
                return _ResetCommand;
            }
        }

        private ICommand _SaveExcCommand;

        public ICommand SaveExcCommand
        {
            get
            {
                if (_SaveExcCommand == null)
                {
                    _SaveExcCommand = new RelayCommand((param) => SaveExc());
                }
                return _SaveExcCommand;
            }
        }

        private ICommand _ChangeCommand;

        /// <summary>
        /// ListView 이동할 Command
        /// </summary>
        public ICommand ChangeCommand
        {
            get
            {
                if (_ChangeCommand == null)
                {
                    // The command parameter is the Page button that was clicked. ChagePage decides
                    // what to do from its IDX text.
                    _ChangeCommand = new RelayCommand(p => ChagePage(p));
                }
                return _ChangeCommand;
            }
        }

        private ICommand _GotolinkCommand;

        public ICommand GotolinkCommand
        {
            get
            {
                if (_GotolinkCommand == null)
                {
                    // The parameter is the Auctioninfo row that was clicked. Golink opens the
                    // row's URL.
                    _GotolinkCommand = new RelayCommand((param) => Golink(param));
                }
                return _GotolinkCommand;
            }
        }

        protected void Golink(object p)
        {
            if (p == null) return;      // 이벤트를 처리 안함을 장담할 수 없으니 아예 없애기
            // A parameter that is not an Auctioninfo gives null here. Reading info.URL then
            // throws, and the empty catch swallows the exception.
            Auctioninfo info = (p as Auctioninfo);

            try
            {
                Uri uri;
                // Only addresses that end up with an http or https scheme are opened. Any other
                // text just returns.
                if (!TryGetWebUri(info.URL, out uri)) return;
                // Passes the absolute address to Process.Start, which hands it to the shell's
                // default handler.
                System.Diagnostics.Process.Start(uri.AbsoluteUri);
            }
            catch
            {
                // 바로가기 실패
            }
        }

        /// <summary>
        /// 링크 문자열을 http/https 주소로 변환 (스킴이 없으면 http로 간주)
        /// </summary>
        private static bool TryGetWebUri(string url, out Uri uri)
        {
            if (!Uri.TryCreate(url, UriKind.Absolute, out uri))
            {
                // If the retry also fails, uri stays null and the method returns false.
                Uri.TryCreate("http://" + url, UriKind.Absolute, out uri);
            }
            // Absolute URIs with any other scheme are rejected, for example ftp or file.
            return uri != null && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);
        }

        #endregion

        #region Method
        /// <summary>
        /// [옥션]탭 추출시작 했을때 하는일들 (추출버튼)
        /// </summary>
        private void AuctionExe()
        {
            // 옥션 추출 시작
            if (StoreList.Count > 0)
            {
                // The confirmation is asked only when rows are already on screen, since starting a
                // search clears them.
                Module_Main.ShowMessageBoxYesNo(null, "기존 데이터가 초기화 됩니다.\r초기화 하시겠습니까?");
                // The flag read after the dialog decides whether to go ahead. It is reset to false
                // before the search starts, so a later prompt does not see a stale yes.
                if (Module_Main.MessageBox)
                {
                    Module_Main.MessageBox = false;
                    // 현재 인터넷을 이용한 처리가 진행중인지를 알아낸다
                    if (Module_Main.IsWorking((int)THREAD_STATE.Working)) return;

                    // 검색 스레드 시작
                    Module_Main.Tab3_thr = new Thread(delegate ()
                    {
                        // 옥션 추출
                        this.Search(3);
                    });
                    Module_Main.Tab3_thr.IsBackground = true;   // 화면이 종료되면 백그라운드 스레드도 같이 종료
                    // Both branches start the same kind of thread. They differ only in whether the
                    // confirmation came first.
                    Module_Main.Tab3_thr.Start();       // 검색 스레드 시작
                }
            }
            else
            {
                // 현재 인터넷을 이용한 처리가 진행중인지를 알아낸다
                if (Module_Main.IsWorking((int)THREAD_STATE.Working)) return;

                // 검색 스레드 시작
                Module_Main.Tab3_thr = new Thread(delegate ()
                {
                    // 옥션 추출
                    this.Search(3);
                });
                Module_Main.Tab3_thr.IsBackground = true;   // 화면이 종료되면 백그라운드 스레드도 같이 종료
                Module_Main.Tab3_thr.Start();       // 검색 스레드 시작
            }
        }

        /// <summary>
        /// [옥션]탭 추출 중지 했을때 하는일들 (중지버튼)
        /// </summary>
        private void AuctionExeStop()
        {
            // [옥션]탭 추출 중지
            if (Module_Main.Tab3_thr != null && Module_Main.Tab3_thr.IsAlive)
            {
                Module_Main.ShowMessageBoxYesNo(null, "[옥션]탭 추출중지 하겠습니까?");

                if (!Module_Main.MessageBox) return;
                // Abort raises ThreadAbortException inside Search, whose matching catch ends the
                // run without a message. Join then waits for the thread to finish before the
                // status text is changed.
                Module_Main.Tab3_thr.Abort();        // 검색 스레드 중지
                Module_Main.Tab3_thr.Join();
                StartCheck = false;
                SearchStateText = "※ 추출중지";
            }
        }

        /// <summary>
        /// 추출할 List 뷰 뽑기
        /// - 셀 값 중 비어있는 것은 "-" 로 채우기
        /// </summary>
        /// <param name="idx">3=추출탭 / 5=쇼핑몰 URL</param>
        private void Search(int idx = 3)
        {
            #region 초기화/준비단계(필드값 초기화)
            // Clears the counters of the previous run before anything is requested.
            this.SP = -1;
            this.EP = -1;
            this.RCnt = -1;
            this.StarC = -1;
            _cnt = 0;
            LastPage = -1;

            try
            {
                // 이전 정보 메모리 초기화 및 값 셋팅
                Module_Main._MainWindow.Dispatcher.Invoke(new Action(delegate
                {
                    // Clears StoreList and then replaces it, along with PageList and Allstores,
                    // with new instances. Views bound to the old objects are therefore rebound to
                    // empty ones.
                    this.StoreList.Clear();
                    TempStore.Clear();
                    this.PageList = new ObservableCollection<Page>();
                    Allstores = new List<ObservableCollection<Auctioninfo>>();
                    this.StoreList = new ObservableCollection<Auctioninfo>();
                    Product.Clear();
                    ChartColumnWidth = "0";
                    
                    // 페이지 버튼 셋팅
                    // ◀◀
                    Page page = new Page();
                    page.Visible1 = "Hidden";
                    page.Visible2 = "Visible";
                    page.Width = "0";
                    page.Width1 = "Auto";
                    page.Height1 = "Auto";
                    page.Path = "/Resources/Ico_fast_arrow_left.png";
                    page.IDX = "◀◀";
                    PageList.Add(page);

                    // ◀
                    page = new Page();
                    page.IDX = "◀";
                    page.Visible1 = "Hidden";
                    page.Visible2 = "Visible";
                    page.Width = "0";
                    page.Width1 = "5";
                    page.Height1 = "10";
                    page.Path = "/Resources/pager_left_left.png";
                    PageList.Add(page);

                    // ▶
                    page = new Page();
                    page.IDX = "▶";
                    page.Visible1 = "Hidden";
                    page.Visible2 = "Visible";
                    page.Width = "0";
                    page.Width1 = "5";
                    page.Height1 = "10";
                    page.Path = "/Resources/pager_left_lright.png";
                    PageList.Add(page);

                    // ▶▶
                    page = new Page();
                    page.IDX = "▶▶";
                    page.Visible1 = "Hidden";
                    page.Visible2 = "Visible";
                    page.Width = "0";
                    page.Width1 = "Auto";
                    page.Height1 = "Auto";
                    page.Path = "/Resources/Ico_fast_arrow_right.png";
                    page.border = "1,1,1,1";
                    PageList.Add(page);
                }));
                #endregion

                // _cnt was reset to 0 above, so the page 1 button and an empty Allstores[0] always
                // exist before any rows arrive. The later `_cnt / 50 >= Allstores.Count` check then
                // sees Allstores.Count = 1 and does not create page 1 a second time.
                if (_cnt == 0)
                {
                    Module_Main._MainWindow.Dispatcher.Invoke(new Action(delegate
                    {
                        if (!PageList.Any(x => x.IDX == "1"))
                        {
                            Page p = new Page();
                            p.BackColor = "#eba903";
                            p.IDX = (_cnt / 50 + 1).ToString();
                            Allstores.Add(new ObservableCollection<Auctioninfo>());
                            // Inserting at Count - 2 puts button "1" at index 2, between ◀ and ▶.
                            // It starts highlighted.
                            PageList.Insert(PageList.Count - 2, p);
                        }
                    }));
                }

                JObject jss = null;
                int Store_Cnt = 0;      // 총 상품 개수
                int max_page = 0;       // 몇 페이지로 나눠지는지
                int sales_cnt = 0;
                string KeyWord = SerachTitle;       // 검색어
                string url = string.Empty;
                string sortUrl = string.Empty;
                // Read before any request is made. The "전체" entry becomes an empty od_cate word,
                // which leaves the category unfiltered.
                string comboboxText = ComboboxList[ComboboxIndex].item;
                SearchStateText = "※ 추출중";
                TotalSearchCount = "0";

                if (comboboxText.Equals("전체"))
                {
                    comboboxText = string.Empty;
                }

                #region 검색
                if (idx == 3)       // 추출탭
                {
                    // The query string is also stored in url inside the call. The page loop below
                    // then reuses it with "&pagenum=" added, so page 3 is requested as url +
                    // "&pagenum=3".
                    jss = WebControllor.ServerSender("http://seller-data.example/lib/control.siso", url = string.Format("&dbControl={0}&keyword={1}&word={2}&keyword2={3}&word2={4}&keyword3={5}&word3={6}", "setMallDataListCnt", "od_class", "옥션", "od_cate", comboboxText, "od_mall", System.Web.HttpUtility.UrlEncode(KeyWord)));
                }

                if (jss != null)
                {
                    // jss is set only for idx 3, so this idx 5 branch is never reached here.
                    if (idx == (int)THREAD_STATE.ShopUrl)       // 쇼핑몰 URL탭
                    {
                        // 해당 URL이 크롤링 대상인지 체크
                        if (jss["result"].ToString().Equals("Y"))
                        {
                            max_page = int.Parse(jss["totalpage"].ToString());
                        }
                        else
                        {
                            Module_Main.ShowMessageBox(null, "검색결과가 없습니다.");
                            SearchStateText = string.Empty;
                            StartCheck = false;
                            return;
                        }
                    }
                    else
                    {
                        // 해당 URL이 크롤링 대상인지 체크
                        if (jss["result"].ToString().Equals("Y"))
                        {
                            // Reads the total row count and the page count only when result is
                            // "Y". Any other result leaves Store_Cnt at 0, and the no-results path
                            // below runs.
                            Store_Cnt = int.Parse(jss["total"].ToString());             // 총 상품 개수
                            max_page = int.Parse(jss["maxpageno"].ToString());          // 페이지 개수
                        }

                        // 검색 결과 있는지 체크
                        if (Store_Cnt < 1)
                        {
                            Module_Main.ShowMessageBox(null, "검색결과가 없습니다.");
                            SearchStateText = string.Empty;
                            StartCheck = false;
                            return;
                        }
                    }

                    // Makes one request per page, from 1 to max_page. A response without a data
                    // array skips only that page.
                    for (int i = 1; i <= max_page; i++)
                    {
                        jss = WebControllor.ServerSender("http://seller-data.example/lib/control.siso", url + "&pagenum=" + i);
                        JArray list = jss?["data"] as JArray;

                        if (list != null)
                        {
                            foreach (var elem in list)
                            {
                                // Counts every row received, including those the filters drop.
                                sales_cnt++;
                                #region 추출탭 검색
                                if (idx == 3)       // 추출 탭
                                {
                                    if (TelChecked)
                                    {
                                        try
                                        {
                                            // Substring(0, 3) takes the first three characters, so
                                            // Contains here acts as an equality test. For example,
                                            // "010-1234-5678" passes, while "02-123-4567" gives
                                            // "02-" and the row is dropped.
                                            if (!elem["od_tel"].ToString().Substring(0, 3).Contains("010") &&
                                                !elem["od_tel"].ToString().Substring(0, 3).Contains("011") &&
                                                !elem["od_tel"].ToString().Substring(0, 3).Contains("017"))
                                            {
                                                continue;
                                            }
                                        }
                                        catch
                                        {
                                            // A missing or short od_tel value throws, and the row
                                            // is skipped rather than ending the search.
                                            continue;
                                        }
                                    }

                                    if (CorpChecked)
                                    {
                                        // The two partial markers "(주" and "주)" also match every
                                        // name that contains "(주)". Rows with none of the five
                                        // markers have no else branch and are skipped.
                                        if (elem["od_mall"].ToString().Contains("(주)") ||
                                            elem["od_mall"].ToString().Contains("(주") ||
                                            elem["od_mall"].ToString().Contains("주)") ||
                                            elem["od_mall"].ToString().Contains("주식회사") ||
                                            elem["od_mall"].ToString().Contains("㈜"))
                                        {
                                            Store_Cnt++;
                                            Auctioninfo info = new Auctioninfo();
                                            // Each field goes through StrToHighpon, which stores
                                            // "-" for any value that is blank after trimming.
                                            info.CompanyName = StrToHighpon(elem["od_mall"].ToString());
                                            info.CEO = StrToHighpon(elem["od_ceo_name"].ToString());
                                            info.Cate = StrToHighpon(elem["od_cate"].ToString());
                                            info.URL = StrToHighpon(elem["od_url"].ToString());
                                            // The phone is formatted first and then blank-filled.
                                            // check_num returns a blank value trimmed, and
                                            // StrToHighpon turns it into "-".
                                            info.Tel = StrToHighpon(check_num(elem["od_tel"].ToString()));
                                            info.FAX = StrToHighpon(elem["od_fax"].ToString());
                                            info.Email = StrToHighpon(elem["od_email"].ToString());
                                            info.Addr = StrToHighpon(elem["od_addr"].ToString());

                                            // Reads TempStore.Count before this row is added.
                                            // Invoke is synchronous, so every earlier row is
                                            // already in the list and the value is this row's
                                            // ordinal, for example "1" for the first row.
                                            SearchCount = (TempStore.Count + 1).ToString();
                                            TotalSearchCount = string.Format("{0:#,0}", int.Parse(SearchCount));

                                            // 리스트에 데이터 넣어주기
                                            Module_Main._MainWindow.Dispatcher.Invoke(new Action(delegate
                                            {
                                                // All collection changes and the increment of _cnt
                                                // happen inside one Invoke on the UI thread. Invoke
                                                // blocks the worker until it finishes, so each row
                                                // sees the count left by the row before it.
                                                TempStore.Add(info);

                                                // Only rows for page 1 go straight into the separate
                                                // StoreList. From page 2 on, StoreList is the page
                                                // collection itself, and the add below updates it.
                                                if (_cnt / 50 == 0) StoreList.Add(info);

                                                // A new page begins when the page index reaches the
                                                // number of pages. For example, _cnt = 50 gives
                                                // index 1 with Allstores.Count = 1, so page "2" is
                                                // created.
                                                if (_cnt / 50 >= Allstores.Count)
                                                {
                                                    Allstores.Add(new ObservableCollection<Auctioninfo>());
                                                    Page p = new Page();
                                                    p.IDX = (_cnt / 50 + 1).ToString();
                                                    p.BackColor = "#eba903";
                                                    LastPage = _cnt / 50 + 1;

                                                    // Up to page 5, the old last button loses its
                                                    // highlight and the new one is inserted before ▶.
                                                    // From page 6 on, RemoveAt(2) drops the lowest
                                                    // numbered button, so five stay. For example, page 6
                                                    // removes "1" and leaves 2 to 6.
                                                    if (_cnt / 50 + 1 <= 5)
                                                    {
                                                        PageList[PageList.Count - 3].BackColor = "TranParent";
                                                        PageList.Insert(PageList.Count - 2, p);
                                                        // The view switches to the newest page, so the user
                                                        // watches rows arrive there.
                                                        StoreList = Allstores[Allstores.Count - 1];
                                                    }
                                                    else
                                                    {
                                                        PageList[PageList.Count - 3].BackColor = "TranParent";
                                                        PageList.RemoveAt(2);
                                                        PageList.Insert(PageList.Count - 2, p);
                                                        StoreList = Allstores[Allstores.Count - 1];
                                                    }


                                                }
                                                // Puts the row in its page collection. When that
                                                // collection is the current StoreList, the view
                                                // updates.
                                                Allstores[_cnt / 50].Add(info);

                                                _cnt++;
                                            }));
                                            Module_Main._MainWindow.Dispatcher.Invoke(new Action(delegate
                                            {
                                                // Runs as a separate dispatcher call after the add,
                                                // so the selection index counts the new row.
                                                SelIndex = StoreList.Count - 1;
                                            }));
                                        }
                                    }
                                    else
                                    {
                                        // Rows reach this branch when CorpChecked is off and the
                                        // phone filter, if on, has passed. They go through the
                                        // same append steps as the corporate branch.
                                        Store_Cnt++;
                                        Auctioninfo info = new Auctioninfo();
                                        info.CompanyName = StrToHighpon(elem["od_mall"].ToString());
                                        info.CEO = StrToHighpon(elem["od_ceo_name"].ToString());
                                        info.Cate = StrToHighpon(elem["od_cate"].ToString());
                                        info.URL = StrToHighpon(elem["od_url"].ToString());
                                        info.Tel = StrToHighpon(check_num(elem["od_tel"].ToString()));
                                        info.FAX = StrToHighpon(elem["od_fax"].ToString());
                                        info.Email = StrToHighpon(elem["od_email"].ToString());
                                        info.Addr = StrToHighpon(elem["od_addr"].ToString());
                                        SearchCount = (TempStore.Count + 1).ToString();
                                        TotalSearchCount = string.Format("{0:#,0}", int.Parse(SearchCount));

                                        // 리스트에 데이터 넣어주기
                                        Module_Main._MainWindow.Dispatcher.Invoke(new Action(delegate
                                        {
                                            TempStore.Add(info);

                                            if (_cnt / 50 == 0) StoreList.Add(info);

                                            if (_cnt / 50 >= Allstores.Count)
                                            {
                                                Allstores.Add(new ObservableCollection<Auctioninfo>());
                                                Page p = new Page();
                                                p.IDX = (_cnt / 50 + 1).ToString();
                                                p.BackColor = "#eba903";
                                                LastPage = _cnt / 50 + 1;

                                                if (_cnt / 50 + 1 <= 5)
                                                {
                                                    PageList[PageList.Count - 3].BackColor = "TranParent";
                                                    PageList.Insert(PageList.Count - 2, p);
                                                    StoreList = Allstores[Allstores.Count - 1];
                                                }
                                                else
                                                {
                                                    PageList[PageList.Count - 3].BackColor = "TranParent";
                                                    PageList.RemoveAt(2);
                                                    PageList.Insert(PageList.Count - 2, p);
                                                    StoreList = Allstores[Allstores.Count - 1];
                                                }


                                            }
                                            Allstores[_cnt / 50].Add(info);

                                            _cnt++;
                                        }));
                                        Module_Main._MainWindow.Dispatcher.Invoke(new Action(delegate
                                        {
                                            SelIndex = StoreList.Count - 1;
                                        }));
                                    }
                                }
                                #endregion
                            }
                        }
                    }

                    // Runs only after every page has been fetched. A run stopped by Abort never
                    // reaches it.
                    Module_Main.ShowMessageBox(null, "검색이 완료되었습니다.");
                    StartCheck = false;
                    SearchStateText = "※ 추출완료";
                }
                #endregion

                else
                {
                    // Reached when the first request returned null. Nothing is fetched, and the
                    // status text is cleared.
                    Module_Main.ShowMessageBox(null, "서버로부터 응답을 받던중 실패를 하였습니다. 잠시후 다시시도해주세요.");
                    StartCheck = false;
                    SearchStateText = string.Empty;
                }

            #region 예외처리1(스레드 강제종료 시 Exception)
            } catch (System.Threading.ThreadAbortException) {
                // 강제종료 시
            } catch (Exception) {
                // Catches failed requests, unparsable counts, missing keys read during row
                // building, and the empty-combobox case. Any of these ends the whole run with the
                // same message.
                Module_Main.ShowMessageBox(null, "서버로부터 응답을 받던중 실패를 하였습니다. 잠시후 다시시도해주세요.");
                StartCheck = false;
                SearchStateText = string.Empty;
            }
            #endregion
        }

        /// <summary>
        /// 데이타가 없으면 -(하이픈)을 추가하기
        /// </summary>
        /// <param name="str">비교할 단어</param>
        /// <returns></returns>
        private string StrToHighpon(string str)
        {
            string a = str;

            // Whitespace-only text becomes "-", while other text is returned untrimmed. For
            // example, "  " gives "-" and " A " stays " A ". A null argument throws at Trim.
            if (a.Trim().Equals(string.Empty)) a = "-";

            return a;
        }

        /// <summary>
        /// 전화번호 정규식 처리
        /// - 01012345678 -> 010-1234-5678
        /// </summary>
        /// <param name="num"></param>
        /// <returns></returns>
        private String check_num(String num)
        {
            // The trim runs before the try, so a null number throws to the caller.
            string a = string.Empty;
            a = num.Trim();

            try
            {
                // Only numbers without a hyphen are reformatted, by their trimmed length. Examples:
                // 01012345678 → 010-1234-5678, 0212345678 → 02-1234-5678, 021234567 → 02-123-4567.
                if (!num.Contains('-'))
                {
                    if (a.Length == 11) a = a.Substring(0, 3) + "-" + a.Substring(3, 4) + "-" + a.Substring(7);
                    else if (a.Length == 10 && a.StartsWith("02")) a = a.Substring(0, 2) + "-" + a.Substring(2, 4) + "-" + a.Substring(6);
                    else if (a.Length == 10) a = a.Substring(0, 3) + "-" + a.Substring(3, 3) + "-" + a.Substring(6);
                    else if (a.Length == 9) a = a.Substring(0, 2) + "-" + a.Substring(2, 3) + "-" + a.Substring(5);
                }

                // Text of any other length, or text that already contains a hyphen, is returned
                // trimmed but otherwise unchanged. For example, an 8-digit value passes through as
                // it is.
                return a;
            }
            catch
            { return a; }
        }

        /// <summary>
        /// 차트열기 닫기
        /// </summary>
        private void ChartOpenClose()
        {

            if (ChartCheckd)
            {
                // Widens the chart column first. Both series collections are then emptied, so a
                // build that fails below leaves an empty chart rather than old data.
                ChartColumnWidth = "332";
                SeriesCollection = new LiveCharts.SeriesCollection();
                SeriesCollection2 = new LiveCharts.SeriesCollection();

                #region 옥션 상품 5위 차트 차트
                try
                {
                    LiveCharts.SeriesCollection S = new LiveCharts.SeriesCollection();
                    List<Auctioninfo> stores = new List<Auctioninfo>();
                    // Flattens every page of Allstores into one list, so the charts cover all rows
                    // of the run and not only the visible page.
                    foreach (var Element in Allstores)
                    {
                        foreach (var item in Element) stores.Add(item);
                    }

                    // Categories are compared after trimming, so values that differ only in
                    // surrounding spaces share one bar.
                    var Cates = stores.Select(_Tmp => _Tmp.Cate.Trim());
                    Cates = Cates.Distinct();
                    Dictionary<string, int> Keys = new Dictionary<string, int>();

                    foreach (var Cate in Cates)
                    {
                        
                        // Counts the rows of each distinct category by scanning the full list once
                        // per category.
                        var temp = stores.Where(C => Cate == C.Cate.Trim()).Count();
                        Keys.Add(Cate, temp);
                    }

                    int j = 0;
                    int sum = 0;
                    // The five largest counts get their own bars and the rest are added into one
                    // "기타" bar. For example, counts 10, 8, 6, 5, 4, 3 and 2 give five bars and a
                    // "기타" of 5. OrderByDescending is stable, so ties keep the order in which the
                    // categories were first seen.
                    foreach (var item in Keys.OrderByDescending(key => key.Value))
                    {
                        if (j < 5)
                        {
                            // Each RowSeries is built on the UI thread through the dispatcher.
                            // LabelPoint shows "key(count)", with the bar's X value as the count.
                            Module_Main._MainWindow.Dispatcher.Invoke(new Action(delegate
                            {
                                S.Add(new RowSeries
                                {
                                    Title = item.Key,
                                    Values = new ChartValues<ObservableValue> { new ObservableValue(item.Value) },
                                    LabelPoint = chartPoint => string.Format("{1}({0})", chartPoint.X, item.Key),
                                    DataLabels = true,
                                    FontWeight = FontWeights.Regular,
                                    StrokeThickness = 0,
                                    Stroke = null,
                                    RowPadding = 15,
                                    Foreground = new System.Windows.Media.SolidColorBrush(
                                            (System.Windows.Media.Color)
                                            System.Windows.Media.ColorConverter.ConvertFromString("#FFFFFF")),
                                });
                            }));
                        }
                        else
                        {
                            sum = sum + item.Value;
                        }

                        j++;
                    }

                    // The "기타" bar is always added, even when its sum is 0 because there are five
                    // or fewer categories.
                    Module_Main._MainWindow.Dispatcher.Invoke(new Action(delegate
                    {
                        S.Add(new RowSeries
                        {
                            Title = "기타",
                            Values = new ChartValues<ObservableValue> { new ObservableValue(sum) },
                            LabelPoint = chartPoint => string.Format("기타({0})", chartPoint.X),
                            DataLabels = true,
                            FontWeight = FontWeights.Regular,
                            StrokeThickness = 0,
                            Stroke = null,
                            RowPadding = 15,
                            Foreground = new System.Windows.Media.SolidColorBrush(
                                    (System.Windows.Media.Color)
                                    System.Windows.Media.ColorConverter.ConvertFromString("#FFFFFF")),
                        });
                    }));

                    // Assigning through the property raises the change notification, so the chart
                    // rebinds to the new series.
                    SeriesCollection = S;

                }
                catch (Exception ex)
                {
                    // Any failure while building the category chart shows the full exception text.
                    // The region chart below is still attempted.
                    MessageBox.Show(ex.ToString());
                }
                #endregion

                #region 옥션 지역별 차트
                try
                {
                    LiveCharts.SeriesCollection S = new LiveCharts.SeriesCollection();
                    List<Auctioninfo> stores = new List<Auctioninfo>();
                    foreach (var Element in Allstores)
                    {
                        foreach (var item in Element) stores.Add(item);
                    }

                    // The region is the first space-separated token of the address. For example,
                    // "경기도 성남시 ..." gives "경기도". A "-" placeholder address gives "-".
                    var Addrs = stores.Select(_Tmp => _Tmp.Addr.Split(' ')[0].Trim());
                    Addrs = Addrs.Distinct();
                    Dictionary<string, int> Keys = new Dictionary<string, int>();

                    foreach (var Cate in Addrs)
                    {
                        // Only tokens that contain 시 or 도 anywhere count as regions. Others,
                        // including "-", are left out of the chart and of "기타".
                        if (Cate.IndexOf("시") != -1 || Cate.IndexOf("도") != -1)
                        {
                            // Counts the rows whose first token matches exactly, before the long
                            // names are shortened.
                            var temp = stores.Where(C => Cate == C.Addr.Split(' ')[0].Trim()).Count();
                            // Shortens long region names, for example 경기도 to 경기. Tokens that are
                            // not in the list keep their full text.
                            string CutString = Cate.Replace("서울특별시", "서울").Replace("서울시", "서울").Replace("충청북도", "충북").Replace("충청남도", "충남")
                                .Replace("경상남도", "경남").Replace("경상북도", "경북").Replace("전라북도", "전북").Replace("전라남도","전남")
                                .Replace("울산광역시", "울산").Replace("부산광역시", "부산")
                                .Replace("인천광역시", "인천").Replace("대구광역시", "대구")
                                .Replace("대전광역시", "대전").Replace("광주광역시", "광주")
                                .Replace("세종특별자치시", "세종")
                                .Replace("제주특별자치도", "제주")
                                .Replace("춘천시", "춘천").Replace("수원시", "수원")
                                .Replace("경기도", "경기").Replace("강원도", "강원")
                                .Replace("성남시", "성남").Replace("안양시", "안양")
                                .Replace("안산시", "안산").Replace("용인시", "용인");
                            // If two spellings shorten to the same name, for example 서울특별시 and 서울시
                            // → 서울, the second spelling's count is added to the first.
                            if (Keys.ContainsKey(CutString)) { Keys[CutString] += temp; continue; }
                            Keys.Add(CutString, temp);
                        }
                    }

                    int j = 0;
                    int sum = 0;
                    foreach (var item in Keys.OrderByDescending(key => key.Value))
                    {
                        if (j < 5)
                        {
                            Module_Main._MainWindow.Dispatcher.Invoke(new Action(delegate
                            {
                                S.Add(new RowSeries
                                {
                                    Title = item.Key,
                                    Values = new ChartValues<ObservableValue> { new ObservableValue(item.Value) },
                                    LabelPoint = chartPoint => string.Format("{1}({0})", chartPoint.X, item.Key),
                                    DataLabels = true,
                                    FontWeight = FontWeights.Regular,
                                    StrokeThickness = 0,
                                    Stroke = null,
                                    RowPadding = 15,
                                    Foreground = new System.Windows.Media.SolidColorBrush(
                                            (System.Windows.Media.Color)
                                            System.Windows.Media.ColorConverter.ConvertFromString("#FFFFFF")),
                                });
                            }));
                        }
                        else
                        {
                            sum = sum + item.Value;
                        }

                        j++;
                    }

                    Module_Main._MainWindow.Dispatcher.Invoke(new Action(delegate
                    {
                        S.Add(new RowSeries
                        {
                            Title = "기타",
                            Values = new ChartValues<ObservableValue> { new ObservableValue(sum) },
                            LabelPoint = chartPoint => string.Format("기타({0})", chartPoint.X),
                            DataLabels = true,
                            FontWeight = FontWeights.Regular,
                            StrokeThickness = 0,
                            Stroke = null,
                            RowPadding = 15,
                            Foreground = new System.Windows.Media.SolidColorBrush(
                                    (System.Windows.Media.Color)
                                    System.Windows.Media.ColorConverter.ConvertFromString("#FFFFFF")),
                        });
                    }));

                    SeriesCollection2 = S;

                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.ToString());
                }
                #endregion
            }
            else if (!ChartCheckd)
            {
                // Unchecking only hides the column. The last built series stay in place until the
                // next build.
                ChartColumnWidth = "0";
            }
        }

        /// <summary>
        /// 모델의 리스트 초기화
        /// </summary>
        /// <param name="lv">초기화 할 리스트 (ListView)</param>
        private void init(Thread thr, ObservableCollection<Auctioninfo> lv)
        {
            // With no rows on screen nothing is reset and no confirmation is shown. StoreList here
            // is whichever page is currently displayed.
            if (!(StoreList.Count > 0))
            {
                Module_Main.ShowMessageBox(null, "초기화 할 데이터가 없습니다");
                return;
            }

            Module_Main.ShowMessageBoxYesNo(null, "현재 페이지를 초기화 하겠습니까?");

            if (Module_Main.MessageBox)
            {
                // 스레드가 살아있으면 죽이기
                if (thr != null) if (thr.IsAlive) thr.Abort();
                ComboboxIndex = 0;

                // 리스트 초기화
                lv.Clear();
                TempStore.Clear();
                // PageList becomes empty, without the navigation buttons, until the next Search
                // rebuilds them.
                PageList = new ObservableCollection<Page>();
                Allstores = new List<ObservableCollection<Auctioninfo>>();
                StoreList = new ObservableCollection<Auctioninfo>();
                Product.Clear();

                // 검색어 초기화
                SerachTitle = string.Empty;
                // 기업체 여부 Checkbox 초기화
                CorpChecked = false;
                // 전화번호 여부 Checkbox 초기화
                TelChecked = false;

                SearchStateText = string.Empty;
                TotalSearchCount = "0";
                ChartColumnWidth = "0";
                ChartCheckd = false;
                // Resets the dialog flag after use, as AuctionExe does.
                Module_Main.MessageBox = false;
            }
        }

        /// <summary>
        /// [크롤링탭] 엑셀로 저장
        /// </summary>
        private void SaveExc()
        {
            try
            {

                // Only TempStore is checked, since it holds every row of the run across all pages.
                if (!(TempStore.Count > 0))
                {
                    Module_Main.ShowMessageBox(null, "저장할 항목이 없습니다.");
                    return;
                }

                #region DB 저장용
                // Builds SendData as text for a JSON array with one object of eight keys per row.
                // Commas in the address are replaced by spaces.
                var SendData = "[";
                foreach (Auctioninfo item in TempStore)
                {
                    if (SendData != "[")
                    {
                        SendData += ",";
                    }
                    SendData += "{\"companyname\":\"" + item.CompanyName.ToString() + "\",\"ceo\":\"" + item.CEO.ToString() + "\",\"cate\":\"" + item.Cate.ToString() + "\",\"url\":\"" + item.URL.ToString() + "\",\"tel\":\"" + item.Tel.ToString()
                        + "\",\"fax\":\"" + item.FAX.ToString() + "\",\"email\":\"" + item.Email.ToString() + "\",\"addr\":\"" + item.Addr.ToString().Replace(',', ' ').Trim() + "\"}";
                }
                SendData += "]";
                #endregion

                // The file name is the tab label, the timestamp and the row count followed by 개.
                // The header row has eight names and ends with a newline.
                Excel(TempStore.ToList(), "[오픈마켓 판매자 수집기_옥션_" + DateTime.Now.ToString("yyyyMMddHHmmss").Replace('.', ' ').Replace(':', ' ') + "] " + TempStore.Count.ToString() + "개", "상호,대표자명,카테고리,URL,전화번호,팩스번호,이메일,주소\n");
            }
            catch (Exception ex)
            {
                // Exceptions thrown inside Excel also arrive here, for example when the target
                // file is open in another program.
                Console.WriteLine(ex.ToString());
                // 엑셀 쓰기 실패
                Module_Main.ShowMessageBox(null, "추출내용을 저장하지 못했습니다. 파일이 열려 있는지 확인 후 다시시도해주세요.");
            }
        }

        /// <summary>
        /// 엑셀 생성해주기 (Parameter 3개는 공통)
        /// </summary>
        /// <param name="infoList"></param>
        /// <param name="filename"></param>
        public void Excel(List<Auctioninfo> infoList, string filename, string columNames)
        {
            // The file goes to the user's Desktop. * and . are removed from the name before ".csv"
            // is added. FileMode.Create overwrites a file with the same name.
            System.IO.FileStream fs = new System.IO.FileStream(System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory), filename.Replace("*", "").Replace(".", "")) + ".csv",
                System.IO.FileMode.Create, System.IO.FileAccess.Write);
            // Encoding.Default is the system's active code page on .NET Framework, so the file
            // carries no UTF-8 marker.
            System.IO.StreamWriter writer = new System.IO.StreamWriter(fs, Encoding.Default);
            writer.Write(columNames);
            foreach (Auctioninfo d in infoList)
            {
                string data = string.Empty;
                data = data + d.CompanyName.Replace(',', ' ').Trim() + ",";
                data = data + d.CEO.Replace(',', ' ').Trim() + ",";
                data = data + d.Cate.Replace(',', ' ').Trim() + ",";
                data = data + d.URL + ",";
                data = data + d.Tel + ",";
                data = data + d.FAX + ",";
                data = data + d.Email + ",";
                // Commas in the names, category and address are replaced with spaces so each stays
                // in one column. The other fields are written as they are.
                data = data + d.Addr.Replace(',', ' ').Trim() + ",";
                // Each data line ends with a comma before the newline, so every row has an empty
                // ninth field after the eight header columns.
                data += "\n";
                writer.Write(data);
            }
            // The writer is closed before the stream it wraps. The message is shown only after
            // both have closed without an exception.
            writer.Close();
            fs.Close();

            Module_Main.ShowMessageBox(null, "[옥션]탭 추출내용이 바탕화면에 저장되었습니다.");
        }

        /// <summary>
        /// ListView 보여주기
        /// </summary>
        private void ChagePage(object param)
        {
            // Ignores clicks with no parameter.
            if (param == null) return;      // 이벤트를 처리 안함을 장담할 수 없으니 아예 없애기
            Page page = (param as Page);
            // Buttons labelled "..." do nothing.
            if (page.IDX == "...") return;
            // While Module_Main.IsWorking reports the Working state, every paging click is
            // ignored.
            if (Module_Main.IsWorking((int)THREAD_STATE.Working)) return;

            if (page.IDX == "◀◀")
            {
                // Already at the start when the first numbered button is page 1 and is
                // highlighted. Otherwise the window is rebuilt from page 1.
                if (int.Parse(PageList[2].IDX) <= 1 && PageList[2].BackColor == "#eba903")
                {
                    Module_Main.ShowMessageBox("", "첫번째 페이지입니다.");
                }
                else
                {
                    // Clears every highlight and rebuilds PageList from scratch in the fixed
                    // layout.
                    for (int i = 0; i < PageList.Count; i++) PageList[i].BackColor = "Transparent";
                    PageList.Clear();

                    // ◀◀
                    Page p2 = new Page();
                    p2.Visible1 = "Hidden";
                    p2.Visible2 = "Visible";
                    p2.Width = "0";
                    p2.Width1 = "Auto";
                    p2.Height1 = "Auto";
                    p2.Path = "/Resources/Ico_fast_arrow_left.png";
                    p2.IDX = "◀◀";
                    PageList.Add(p2);

                    // ◀
                    p2 = new Page();
                    p2.IDX = "◀";
                    p2.Visible1 = "Hidden";
                    p2.Visible2 = "Visible";
                    p2.Width = "0";
                    p2.Width1 = "5";
                    p2.Height1 = "10";
                    p2.Path = "/Resources/pager_left_left.png";
                    PageList.Add(p2);

                    // Adds buttons for pages 1 to the smaller of 5 and LastPage, with page 1
                    // highlighted. When LastPage is -1 the loop adds no numbered buttons.
                    for (int i = 1; i <= LastPage; i++)
                    {
                        p2 = new Page();
                        if (i == 1) p2.BackColor = "#eba903";
                        else if (i <= 5) p2.BackColor = "Trasparent";
                        else break;

                        p2.IDX = i.ToString();
                        PageList.Add(p2);
                    }

                    // ▶
                    p2 = new Page();
                    p2.IDX = "▶";
                    p2.Visible1 = "Hidden";
                    p2.Visible2 = "Visible";
                    p2.Width = "0";
                    p2.Width1 = "5";
                    p2.Height1 = "10";
                    p2.Path = "/Resources/pager_left_lright.png";
                    PageList.Add(p2);

                    // ▶▶
                    p2 = new Page();
                    p2.IDX = "▶▶";
                    p2.Visible1 = "Hidden";
                    p2.Visible2 = "Visible";
                    p2.Width = "0";
                    p2.Width1 = "Auto";
                    p2.Height1 = "Auto";
                    p2.Path = "/Resources/Ico_fast_arrow_right.png";
                    p2.border = "1,1,1,1";
                    PageList.Add(p2);

                    // Shows the rows of page 1.
                    StoreList = Allstores[0];
                }
            }
            else if (page.IDX == "▶▶")
            {
                // Already at the end when the last numbered button is LastPage and is highlighted.
                if (int.Parse(PageList[PageList.Count - 3].IDX) >= LastPage && PageList[PageList.Count - 3].BackColor == "#eba903")
                {
                    Module_Main.ShowMessageBox("", "마지막 페이지입니다.");
                }
                else
                {
                    for (int i = 0; i < PageList.Count; i++) PageList[i].BackColor = "Transparent";
                    PageList.Clear();

                    // ◀◀
                    Page p2 = new Page();
                    p2.Visible1 = "Hidden";
                    p2.Visible2 = "Visible";
                    p2.Width = "0";
                    p2.Width1 = "Auto";
                    p2.Height1 = "Auto";
                    p2.Path = "/Resources/Ico_fast_arrow_left.png";
                    p2.IDX = "◀◀";
                    PageList.Add(p2);

                    // ◀
                    p2 = new Page();
                    p2.IDX = "◀";
                    p2.Visible1 = "Hidden";
                    p2.Visible2 = "Visible";
                    p2.Width = "0";
                    p2.Width1 = "5";
                    p2.Height1 = "10";
                    p2.Path = "/Resources/pager_left_left.png";
                    PageList.Add(p2);

                    // The window is the last five pages, LastPage - 4 to LastPage, and numbers
                    // below 1 are skipped. For example, LastPage 7 gives 3 to 7 and LastPage 3
                    // gives 1 to 3, with LastPage highlighted in both.
                    for (int i = LastPage - 4; i <= LastPage; i++)
                    {
                        p2 = new Page();
                        if (i == LastPage) p2.BackColor = "#eba903";
                        else if (i >= 1) p2.BackColor = "Trasparent";
                        else continue;

                        p2.IDX = i.ToString();
                        PageList.Add(p2);
                    }

                    // ▶
                    p2 = new Page();
                    p2.IDX = "▶";
                    p2.Visible1 = "Hidden";
                    p2.Visible2 = "Visible";
                    p2.Width = "0";
                    p2.Width1 = "5";
                    p2.Height1 = "10";
                    p2.Path = "/Resources/pager_left_lright.png";
                    PageList.Add(p2);

                    // ▶▶
                    p2 = new Page();
                    p2.IDX = "▶▶";
                    p2.Visible1 = "Hidden";
                    p2.Visible2 = "Visible";
                    p2.Width = "0";
                    p2.Width1 = "Auto";
                    p2.Height1 = "Auto";
                    p2.Path = "/Resources/Ico_fast_arrow_right.png";
                    p2.border = "1,1,1,1";
                    PageList.Add(p2);

                    // Shows the rows of the last page.
                    StoreList = Allstores[LastPage - 1];
                }
            }
            else if (page.IDX == "◀")
            {
                // At the start when page 1 is the first numbered button and is highlighted.
                if (int.Parse(PageList[2].IDX) <= 1 && PageList[2].BackColor == "#eba903")
                {
                    Module_Main.ShowMessageBox("", "첫번째 페이지입니다.");
                }
                else if (PageList[2].BackColor != "#eba903")
                {
                    // Moves the highlight one button left inside the window. The loop walks down
                    // from the last numbered button. Once it passes the highlighted one (k = 1),
                    // the next lower button gets the highlight and its page is shown (k = 2).
                    int k = 0;
                    for (int i = PageList.Count - 3; i >= 3; i--)
                    {
                        if (PageList[i].BackColor == "#eba903")
                        {
                            PageList[i].BackColor = "Transparent";
                            k = 1;
                        }
                        else if (k == 1)
                        {
                            k = 2;
                            PageList[i].BackColor = "#eba903";
                            StoreList = Allstores[int.Parse(PageList[i].IDX) - 1];
                        }
                        else
                        {
                            PageList[i].BackColor = "Transparent";
                        }
                    }

                    // k stays below 2 when the highlighted button was at index 3. Example: page 2
                    // selected in window 1–5 → highlight moves to 1.
                    if (k != 2)
                    {
                        PageList[2].BackColor = "#eba903";
                        StoreList = Allstores[int.Parse(PageList[2].IDX) - 1];
                    }
                }
                else
                {
                    // The highlight is on the first numbered button, but that is not page 1, so
                    // the window slides left. The last numbered button is removed and the next
                    // lower page is inserted at index 2. For example, 3 to 7 with 3 highlighted
                    // becomes 2 to 6 with 2 highlighted.
                    for (int i = 0; i < PageList.Count; i++) PageList[i].BackColor = "Transparent";
                    PageList.RemoveAt(PageList.Count - 3);
                    Page p = new Page();
                    p.IDX = (int.Parse(PageList[2].IDX) - 1).ToString();
                    p.BackColor = "#eba903";
                    PageList.Insert(2, p);
                    StoreList = Allstores[int.Parse(p.IDX) - 1];
                }
            }
            else if (page.IDX == "▶")
            {
                // At the end when the last numbered button is LastPage and is highlighted.
                if (int.Parse(PageList[PageList.Count-3].IDX) >= LastPage && PageList[PageList.Count-3].BackColor == "#eba903")
                {
                    Module_Main.ShowMessageBox("", "마지막 페이지입니다.");
                }
                else if (PageList[PageList.Count-3].BackColor != "#eba903")
                {
                    // Moves the highlight one button right. The loop walks up from index 2 to
                    // Count - 4, and the button after the highlighted one gets the highlight.
                    int k = 0;
                    for (int i = 2; i <= PageList.Count-4; i++)
                    {
                        if (PageList[i].BackColor == "#eba903")
                        {
                            PageList[i].BackColor = "Transparent";
                            k = 1;
                        }
                        else if (k == 1)
                        {
                            k = 2;
                            PageList[i].BackColor = "#eba903";
                            StoreList = Allstores[int.Parse(PageList[i].IDX) - 1];
                        }
                        else
                        {
                            PageList[i].BackColor = "Transparent";
                        }
                    }

                    // When the highlighted button was at Count - 4, the loop ends with k = 1, so
                    // the last button is highlighted here. For example, page 4 highlighted in 1 to
                    // 5 moves to 5.
                    if (k != 2)
                    {
                        PageList[PageList.Count - 3].BackColor = "#eba903";
                        StoreList = Allstores[int.Parse(PageList[PageList.Count - 3].IDX) - 1];
                    }
                }
                else
                {
                    // The highlight is on the last numbered button, so the window slides right.
                    // Index 2 is removed and a page one higher than the current last is added
                    // before ▶. For example, 1 to 5 with 5 highlighted becomes 2 to 6 with 6
                    // highlighted.
                    for (int i = 0; i < PageList.Count; i++) PageList[i].BackColor = "Transparent";
                    PageList.RemoveAt(2);
                    Page p = new Page();
                    p.IDX = (int.Parse(PageList[PageList.Count - 3].IDX) + 1).ToString();
                    p.BackColor = "#eba903";
                    PageList.Insert(PageList.Count - 2, p);
                    StoreList = Allstores[int.Parse(p.IDX) - 1];
                }
            }
            else
            {
                // A numbered button shows its own page: button "3" shows Allstores[2], and only
                // that button is highlighted.
                for (int i = 0; i < PageList.Count; i++) PageList[i].BackColor = "Transparent";
                page.BackColor = "#eba903";
                StoreList = Allstores[int.Parse(page.IDX) - 1];
            }
        }
        #endregion
        #endregion
    }
    #endregion
}
