/*
 * Drives the combined seller collection tab in WPF: a search runs on a background thread that asks
 * a server for a result count, then reads every result page in order, optionally filters each
 * entry by phone prefix and company mark, and turns the kept entries into Totalinfo rows. On the
 * first page, when all categories are chosen, rows from a second source fetched on a parallel
 * thread are merged ahead of the server's own rows. Each row goes through the main window's
 * Dispatcher into TempStore, which holds the whole search, and into Allstores, which splits it
 * into 50-row pages. The pager buttons in PageList switch between those pages through ChagePage by
 * pointing StoreList at one of them. The running thread is kept in Module_Main.Tab1_thr so stop
 * and reset can abort it, yes/no answers are read back from Module_Main.MessageBox, the charts
 * group all rows by category and by region, and the export writes TempStore to a CSV file on the
 * desktop.
 */
using LiveCharts;
using LiveCharts.Wpf;
using Newtonsoft.Json.Linq;
using 오픈마켓판매자수집기.Model;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Web;
using System.Windows.Input;

namespace 오픈마켓판매자수집기.ViewModel
{
    /// <summary>
    /// Most public properties raise change notification, with a literal name through
    /// OnPropertyChanged or with nameof through RaisePropertyChanged. The worker thread sets
    /// several of them directly, while every change Search makes to StoreList, PageList and
    /// Allstores goes through the main window's Dispatcher.Invoke.
    /// </summary>
    public class TotalCollectionViewModel : ObservableObject, IPageViewModel
    {
        public string Name => "TotalCollectionViewModel";
        /// <summary>
        /// Width of the chart column as text: "0" hides it, ChartOpenClose sets "332" when
        /// ChartCheckd is on, and Search, init and the unchecked path of ChartOpenClose put it back
        /// to "0".
        /// </summary>
        public string ChartColumnWidth
        {
            get => _ChartColumnWidth;

            set
            {
                _ChartColumnWidth = value;
                OnPropertyChanged("ChartColumnWidth");
            }
        }

        /// <summary>
        /// Runs once from the constructor to load the category list; as a background thread it does
        /// not keep the process alive.
        /// </summary>
        Thread Back_thr;
        /// <summary>
        /// Fetches the second source's first page during a search; Search joins it before reading
        /// jObject2, and a new one is created for each search started with idx 1.
        /// </summary>
        Thread CoupangThr = null;
        Thread save_thr = null;

        MainWindowModel _mainWindowModel;
        // Vars

        int _cnt = 0;
        int SP = -1, EP = -1, RCnt = -1; double StarC = -1;
        /// <summary>
        /// Highest page number created during the current search, 1-based, and -1 until a row opens
        /// a page past the first. The first page is made without touching it, so a search with 50
        /// rows or fewer leaves it at -1; 120 rows open pages at the 51st and 101st rows and end
        /// with LastPage 3. ◀◀, ▶▶ and ▶ compare against it.
        /// </summary>
        int LastPage = -1;
        string Work_Delay = "";
        bool _ChartCheckd;
        /// <summary>
        /// Bound to the chart toggle; ChartOpenClose reads it to choose between building both
        /// charts and hiding the column.
        /// </summary>
        public bool ChartCheckd
        {
            get => _ChartCheckd;

            set
            {
                _ChartCheckd = value;
                OnPropertyChanged("ChartCheckd");
            }
        }

        bool _CorpChecked;
        /// <summary>
        /// When true, Search keeps only rows whose company name contains one of the
        /// incorporated-company marks it checks, for both sources.
        /// </summary>
        public bool CorpChecked
        {
            get => _CorpChecked;

            set
            {
                _CorpChecked = value;
                OnPropertyChanged("CorpChecked");
            }
        }

        string _ChartColumnWidth = "0";

        string _SerachTitle;
        /// <summary>
        /// Search text; Search URL-encodes it both for the main query and for the second source's
        /// name parameter.
        /// </summary>
        public string SerachTitle
        {
            get => _SerachTitle;

            set
            {
                _SerachTitle = value;
                OnPropertyChanged("SerachTitle");
            }
        }

        bool _TelChecked;
        /// <summary>
        /// When true, Search keeps only rows whose raw phone text begins with 010, 011 or 017; a
        /// phone text shorter than three characters is dropped as well.
        /// </summary>
        public bool TelChecked
        {
            get => _TelChecked;

            set
            {
                _TelChecked = value;
                OnPropertyChanged("TelChecked");
            }
        }

        int _ComboboxIndex = 0;
        /// <summary>
        /// Index into ComboboxList; 0 is the "전체" entry the constructor adds first.
        /// </summary>
        public int ComboboxIndex
        {
            get => _ComboboxIndex;

            set
            {
                _ComboboxIndex = value;
                OnPropertyChanged("ComboboxIndex");
            }
        }

        /// <summary>
        /// Column widths as text for the grid; these start values hold until SizeChange first runs
        /// and replaces all eleven of them.
        /// </summary>
        string _TypeWidth = "63";
        public string TypeWidth
        {
            get => _TypeWidth;

            set
            {
                _TypeWidth = value;
                OnPropertyChanged("TypeWidth");
            }
        }

        string _ComyWidth = "80";
        public string ComyWidth
        {
            get => _ComyWidth;

            set
            {
                _ComyWidth = value;
                OnPropertyChanged("ComyWidth");
            }
        }

        string _CEOWidth = "90";
        public string CEOWidth
        {
            get => _CEOWidth;
            set
            {
                _CEOWidth = value;
                OnPropertyChanged("CEOWidth");
            }
        }

        string _CateWidth = "80";
        public string CateWidth
        {
            get => _CateWidth;
            set
            {
                _CateWidth = value;
                OnPropertyChanged("CateWidth");
            }
        }

        string _URLWidth = "97";
        public string URLWidth
        {
            get => _URLWidth;
            set
            {
                _URLWidth = value;
                OnPropertyChanged("URLWidth");
            }
        }

        string _TelWidth = "60";
        public string TelWidth
        {
            get => _TelWidth;
            set
            {
                _TelWidth = value;
                OnPropertyChanged("TelWidth");
            }
        }

        string _FAXWidth = "80";
        public string FAXWidth
        {
            get => _FAXWidth;
            set
            {
                _FAXWidth = value;
                OnPropertyChanged("FAXWidth");
            }
        }

        string _EmailWidth = "70";
        public string EmailWidth
        {
            get => _EmailWidth;

            set
            {
                _EmailWidth = value;
                OnPropertyChanged("EmailWidth");
            }
        }

        string _WorkNumWidth = "80";
        public string WorkNumWidth
        {
            get => _WorkNumWidth;

            set
            {
                _WorkNumWidth = value;
                OnPropertyChanged("WorkNumWidth");
            }
        }

        string _AddrWidth = "110";
        public string AddrWidth
        {
            get => _AddrWidth;

            set
            {
                _AddrWidth = value;
                OnPropertyChanged("AddrWidth");
            }
        }

        string _WebNumWidth = "100";
        public string WebNumWidth
        {
            get => _WebNumWidth;

            set
            {
                _WebNumWidth = value;
                OnPropertyChanged("WebNumWidth");
            }
        }

        bool _StartCheck = false;
        /// <summary>
        /// Search sets it back to false on each way it ends except an abort, after which
        /// TotalExeStop sets it.
        /// </summary>
        public bool StartCheck
        {
            get => _StartCheck;

            set
            {
                _StartCheck = value;
                OnPropertyChanged("StartCheck");
            }
        }

        string _SearchStateText = string.Empty;
        /// <summary>
        /// Status line: "※ 추출중" while Search runs, "※ 추출완료" on completion, "※ 추출중지" after a stop,
        /// and empty after a failure, an empty result or a reset.
        /// </summary>
        public string SearchStateText
        {
            get => _SearchStateText;

            set
            {
                _SearchStateText = value;
                OnPropertyChanged("SearchStateText");
            }
        }

        string _SearchCount = "0";
        /// <summary>
        /// Number of the row being added, computed as TempStore.Count + 1 just before the add.
        /// </summary>
        public string SearchCount
        {
            get => _SearchCount;

            set
            {
                _SearchCount = value;
                OnPropertyChanged("SearchCount");
            }
        }

        string _TotalSearchCount = "0";
        /// <summary>
        /// Display form of SearchCount through the format #,0, so 1234 shows as "1,234" with the
        /// current culture's group separator; set to "0" when a search starts and on reset.
        /// </summary>
        public string TotalSearchCount
        {
            get => _TotalSearchCount;

            set
            {
                _TotalSearchCount = value;
                OnPropertyChanged("TotalSearchCount");
            }
        }

        int _SelIndex = -1;
        /// <summary>
        /// Selected grid row; Search sets it to the last row of StoreList after each added row, so
        /// the selection follows the newest row on the shown page.
        /// </summary>
        public int SelIndex
        {
            get => _SelIndex;

            set
            {
                _SelIndex = value;
                OnPropertyChanged("SelIndex");
            }
        }

        // SPageNum
        #region "SPageNum"
        string _SPage = "1";
        public string SPage
        {
            get => _SPage;

            set
            {
                _SPage = value;
                RaisePropertyChanged(nameof(SPage));
            }
        }
        #endregion

        // EPageNum
        #region "EPageNum"
        string _EPage = "1";
        public string EPage
        {
            get => _EPage;

            set
            {
                _EPage = value;
                RaisePropertyChanged(nameof(EPage));
            }
        }
        #endregion

        #region "ReCnt"
        string _ReCnt = "50";
        public string ReCnt
        {
            get => _ReCnt;

            set
            {
                _ReCnt = value;
                RaisePropertyChanged(nameof(ReCnt));
            }
        }
        #endregion

        #region "RebateCnt"
        string _ReCntUD = "▲";
        public string ReCntUD
        {
            get => _ReCntUD;

            set
            {
                _ReCntUD = value;
                RaisePropertyChanged(nameof(ReCntUD));
            }
        }
        #endregion

        #region "StarScore"
        string _StarUD = "▲";
        public string StarUD
        {
            get => _StarUD;

            set
            {
                _StarUD = value;
                RaisePropertyChanged(nameof(StarUD));
            }
        }
        #endregion

        /// <summary>
        /// Flips the ▲/▼ text of ReCntUD when Type is "R" and of StarUD when Type is "S"; any other
        /// value changes nothing. Both checks run, but one string can match only one of them.
        /// </summary>
        private void UpDown(string Type)
        {
            if (Type == "R")
            {
                if (ReCntUD == "▲")
                    ReCntUD = "▼";
                else
                    ReCntUD = "▲";
            }

            if (Type == "S")
            {
                if (StarUD == "▲")
                    StarUD = "▼";
                else
                    StarUD = "▲";
            }
        }

        SeriesCollection _SeriesCollection = new SeriesCollection();
        /// <summary>
        /// Category chart series; ChartOpenClose replaces the whole collection, so the setter's
        /// notification is what refreshes the chart.
        /// </summary>
        public SeriesCollection SeriesCollection
        {
            get
            {
                return _SeriesCollection;
            }
            set
            {
                _SeriesCollection = value;
                RaisePropertyChanged(nameof(SeriesCollection));
            }
        }

        SeriesCollection _SeriesCollection2 = new SeriesCollection();
        /// <summary>
        /// Region chart series, built from the first word of each address.
        /// </summary>
        public SeriesCollection SeriesCollection2
        {
            get
            {
                return _SeriesCollection2;
            }
            set
            {
                _SeriesCollection2 = value;
                RaisePropertyChanged(nameof(SeriesCollection2));
            }
        }

        // UI Command

        #region GotoNoticeCommand
        ICommand _GotoNoticeCommand;
        /// <summary>
        /// Each command here is created on first read and cached in its field, so later reads
        /// return the same instance. This one receives the clicked row as its parameter.
        /// </summary>
        public ICommand GotoNoticeCommand
        {
            get
            {
                if (_GotoNoticeCommand == null)
                {
                    _GotoNoticeCommand = new RelayCommand(param => GotoNotice(param));
                }
                return _GotoNoticeCommand;
            }
        }
        #endregion

        #region ChartMapCommand
        ICommand _ChartMapCommand;
        public ICommand ChartMapCommand
        {
            get
            {
                if (_ChartMapCommand == null)
                {
                    _ChartMapCommand = new RelayCommand(param => ChartOpenClose());
                }
                return _ChartMapCommand;
            }
        }
        #endregion

        #region StartCommand
        ICommand _StartCommand;
        public ICommand StartCommand
        {
            get
            {
                if (_StartCommand == null)
                {
                    _StartCommand = new RelayCommand(param => TotalExe());
                }
                return _StartCommand;
            }
        }
        #endregion

        #region StopCommand
        ICommand _StopCommand;
        public ICommand StopCommand
        {
            get
            {
                if (_StopCommand == null)
                {
                    _StopCommand = new RelayCommand(param => TotalExeStop());
                }
                return _StopCommand;
            }
        }
        #endregion

        #region ResetCommand
        ICommand _ResetCommand;
        public ICommand ResetCommand
        {
            get
            {
                if (_ResetCommand == null)
                {
                    // Passes the current search thread and the page now shown; init aborts the
                    // thread if it is alive and clears that page's collection.
                    _ResetCommand = new RelayCommand(param => init(Module_Main.Tab1_thr, StoreList));
                }
                return _ResetCommand;
            }
        }

        #endregion

        #region SaveExcCommand
        ICommand _SaveExcCommand;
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

        #region ChangeCommand
        ICommand _ChangeCommand;
        public ICommand ChangeCommand
        {
            get
            {
                if (_ChangeCommand == null)
                {
                    // Receives the clicked Page button from the pager.
                    _ChangeCommand = new RelayCommand(p => ChagePage(p));
                }
                return _ChangeCommand;
            }
        }
        #endregion

        //Property
        ObservableCollection<Totalinfo> _StoreList = new ObservableCollection<Totalinfo>();
        /// <summary>
        /// Rows shown in the grid, one 50-row page at a time. For the first page it starts as a
        /// separate collection filled alongside Allstores[0]; later pages and all pager moves
        /// assign one of the Allstores collections, swapping the reference rather than copying
        /// rows.
        /// </summary>
        public ObservableCollection<Totalinfo> StoreList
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

        ObservableCollection<Comboboxinfo> _ComboboxList = new ObservableCollection<Comboboxinfo>();
        /// <summary>
        /// Category choices filled by the constructor's background thread: "전체" first, then the
        /// server's non-empty categories in sorted order. Search reads it by ComboboxIndex.
        /// </summary>
        public ObservableCollection<Comboboxinfo> ComboboxList
        {
            get
            {
                return _ComboboxList;
            }
            set
            {
                _ComboboxList = value;
                OnPropertyChanged("ComboboxList");
            }
        }

        ObservableCollection<Page> _PageList = new ObservableCollection<Page>();
        /// <summary>
        /// Pager buttons in a fixed layout: index 0 is ◀◀, index 1 is ◀, the last two are ▶ and ▶▶,
        /// and indices 2 to Count - 3 hold at most five page numbers. The current page is the
        /// number whose BackColor is "#eba903"; ChagePage and Search rely on these positions.
        /// </summary>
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

        /// <summary>
        /// Rows of the current search split into 50-row pages; page number n in the pager shows
        /// Allstores[n - 1]. The charts read every page from here.
        /// </summary>
        public List<ObservableCollection<Totalinfo>> Allstores = new List<ObservableCollection<Totalinfo>>();
        /// <summary>
        /// Static, so shared by every instance of this class: each accepted row in arrival order,
        /// used for the running count and by SaveExc.
        /// </summary>
        public static List<Totalinfo> TempStore { get; set; } = new List<Totalinfo>();

        Dictionary<string, int> Product = new Dictionary<string, int>();
        /// <summary>
        /// Starts a background thread that asks the server for the category list and fills
        /// ComboboxList on the UI thread; the constructor returns at once, so the list may still be
        /// empty when a search begins.
        /// </summary>
        public TotalCollectionViewModel(MainWindowModel mainWindowModel)
        {
            _mainWindowModel = mainWindowModel;

            ChartCheckd = false;

            Back_thr = new Thread(() =>
            {
                try
                {
                    JObject jData = WebControllor.ServerSender(
                       "http://collector.example/lib/control.siso",
                       String.Format("&dbControl={0}", "setMallDataCateListCnt"));

                    List<string> Sort_STR = new List<string>();
                    // Empty category names are skipped so the list holds no blank entry; repeated
                    // names are added as often as the server sends them.
                    foreach (JToken Token in jData["data"])
                    {
                        if (!Token["od_cate"].ToString().Equals(string.Empty))
                        {
                            Sort_STR.Add(Token["od_cate"].ToString());
                        }
                    }

                    // Sorts with the default string comparer, which follows the current culture,
                    // before any entry reaches the bound list.
                    Sort_STR.Sort();

                    // ComboboxList is bound to the view, so the entries are added on the UI
                    // thread; "전체" goes first so index 0 stands for all categories.
                    Module_Main._MainWindow.Dispatcher.Invoke(() =>
                    {
                        Comboboxinfo com = new Comboboxinfo();
                        com.item = "전체";

                        ComboboxList.Add(com);
                        foreach (string item in Sort_STR)
                        {
                            Comboboxinfo com2 = new Comboboxinfo();
                            com2.item = item;

                            ComboboxList.Add(com2);
                        }
                    });
                }
                catch (Exception)
                {
                    // A failed request, a null response or a missing "data" key all end here with
                    // one message and no entries added.
                    Module_Main.ShowMessageBox(null, "카테고리를 불러오는데 실패하였습니다.");
                }
            });

            Back_thr.IsBackground = true;
            Back_thr.Start();
        }

        /// <summary>
        /// Splits 82% of the window's current width across the eleven columns by fixed shares that
        /// add up to 93%, so the columns take about 76% of the window. For a 1000-pixel window,
        /// width2 is 820 and TypeWidth becomes about "49.2", written with the current culture's
        /// number format.
        /// </summary>
        public void SizeChange()
        {
            double width = Module_Main._MainWindow.ActualWidth;
            double width2 = 0.82 * width;

            TypeWidth = (width2 * 0.06).ToString();
            ComyWidth = (width2 * 0.08).ToString();
            CEOWidth = (width2 * 0.09).ToString();
            CateWidth = (width2 * 0.08).ToString();
            URLWidth = (width2 * 0.1).ToString();
            TelWidth = (width2 * 0.06).ToString();
            FAXWidth = (width2 * 0.08).ToString();
            EmailWidth = (width2 * 0.07).ToString();
            WorkNumWidth = (width2 * 0.08).ToString();
            AddrWidth = (width2 * 0.12).ToString();
            WebNumWidth = (width2 * 0.11).ToString();
        }
        /// <summary>
        /// Opens the row's URL only when it parses as an absolute http or https address; the "-"
        /// placeholder from StrToHighpon and relative text fail the check and do nothing. A
        /// parameter that is not a Totalinfo, or a failure to start the process, ends in the empty
        /// catch.
        /// </summary>
        protected void GotoNotice(object p)
        {
            if (p == null)
                return;

            Totalinfo info = p as Totalinfo;

            try
            {
                Uri uri;
                if (Uri.TryCreate(info.URL, UriKind.Absolute, out uri)
                    && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps))
                    System.Diagnostics.Process.Start(uri.AbsoluteUri);
            }
            catch
            {

            }
        }

        /// <summary>
        /// Starts Search(1) on a new background thread stored in Module_Main.Tab1_thr, which stop
        /// and reset use later. With rows already present it first asks for confirmation, and
        /// Module_Main.MessageBox holds the answer after ShowMessageBoxYesNo returns; a no leaves
        /// everything as it is.
        /// </summary>
        private void TotalExe()
        {
            if (StoreList.Count > 0)
            {
                Module_Main.ShowMessageBoxYesNo(null, "기존 데이터가 초기화 됩니다.\r초기화 하시겠습니까?");
                if (Module_Main.MessageBox)
                {
                    // The shared answer flag is cleared right away so the next check of it does
                    // not reuse this yes.
                    Module_Main.MessageBox = false;

                    // Returns without starting when Module_Main.IsWorking returns true for
                    // THREAD_STATE.Working.
                    if (Module_Main.IsWorking((int)THREAD_STATE.Working)) return;

                    Module_Main.Tab1_thr = new Thread(() =>
                    {
                        Search(1);
                    });

                    Module_Main.Tab1_thr.IsBackground = true;
                    Module_Main.Tab1_thr.Start();
                }
            }
            else
            {
                if (Module_Main.IsWorking((int)THREAD_STATE.Working)) return;

                Module_Main.Tab1_thr = new Thread(() =>
                {
                    Search(1);
                });

                Module_Main.Tab1_thr.IsBackground = true;
                Module_Main.Tab1_thr.Start();
            }
        }
        /// <summary>
        /// Asks for confirmation only while Tab1_thr is alive, then aborts it and waits with Join
        /// until it has ended. Search catches ThreadAbortException without a message, so the status
        /// text set here is the only sign of the stop.
        /// </summary>
        private void TotalExeStop()
        {
            if (Module_Main.Tab1_thr != null)
            {
                if (Module_Main.Tab1_thr.IsAlive == true)
                {
                    Module_Main.ShowMessageBoxYesNo(null, "[통합수집]탭 추출중지 하겠습니까?");
                    if (Module_Main.MessageBox)
                    {
                        Module_Main.Tab1_thr.Abort();
                        Module_Main.Tab1_thr.Join();

                        StartCheck = false;
                        SearchStateText = "※ 추출중지";
                    }
                }
            }
        }
        /// <summary>
        /// Runs on the worker thread: resets the counters, rebuilds the pager skeleton, requests
        /// the total count, then reads every server page in order and turns each accepted entry
        /// into a Totalinfo row. Rows are added one at a time through Dispatcher.Invoke, which
        /// blocks until the UI thread has run the change, so _cnt and the page collections change
        /// only on the UI thread and in arrival order.
        /// </summary>
        private void Search(int idx = 1)
        {
            SP = -1;
            EP = -1;
            RCnt = -1;
            StarC = -1;
            // _cnt counts rows added in this search; a row with 0-based number k goes to page k /
            // 50.
            _cnt = 0;
            LastPage = -1;

            try
            {
                // Clears the old results and builds the four arrow buttons in one UI-thread call;
                // page numbers are inserted between ◀ and ▶ afterwards. StoreList gets a fresh
                // collection, so the grid drops the old page.
                Module_Main._MainWindow.Dispatcher.Invoke(() =>
                {
                    StoreList.Clear();
                    TempStore.Clear();
                    PageList = new ObservableCollection<Page>();
                    Allstores = new List<ObservableCollection<Totalinfo>>();
                    StoreList = new ObservableCollection<Totalinfo>();
                    Product.Clear();
                    ChartColumnWidth = "0";
                    Page start = new Page();
                    start.Visible1 = "Hidden";
                    start.Visible2 = "Visible";
                    start.Width = "0";

                    start.Width1 = "Auto";
                    start.Height1 = "Auto";

                    start.Path = "/Resources/Ico_fast_arrow_left.png";
                    start.IDX = "◀◀";
                    PageList.Add(start);
                    start = new Page();
                    start.IDX = "◀";
                    start.Visible1 = "Hidden";
                    start.Visible2 = "Visible";
                    start.Width = "0";

                    start.Width1 = "5";
                    start.Height1 = "10";
                    start.Path = "/Resources/pager_left_left.png";
                    PageList.Add(start);



                    start = new Page();
                    start.IDX = "▶";
                    start.Visible1 = "Hidden";
                    start.Visible2 = "Visible";
                    start.Width = "0";

                    start.Width1 = "5";
                    start.Height1 = "10";
                    start.Path = "/Resources/pager_left_lright.png";
                    PageList.Add(start);

                    start = new Page();
                    start.IDX = "▶▶";
                    start.Visible1 = "Hidden";
                    start.Visible2 = "Visible";
                    start.Width = "0";

                    start.Width1 = "Auto";
                    start.Height1 = "Auto";

                    start.Path = "/Resources/Ico_fast_arrow_right.png";
                    start.border = "1,1,1,1";
                    PageList.Add(start);
                });

                // _cnt was just reset to 0 on this thread, so this runs on every search and adds
                // page "1" as the current page together with its empty first collection in
                // Allstores; rows 1 to 50 therefore never open a new page.
                if (_cnt == 0)
                {
                    Module_Main._MainWindow.Dispatcher.Invoke(() =>
                    {
                        if (PageList.Any(x => x.IDX == "1") == false)
                        {
                            Page midpage = new Page();
                            midpage.BackColor = "#eba903";
                            midpage.IDX = ((_cnt / 50) + 1).ToString();
                            Allstores.Add(new ObservableCollection<Totalinfo>());
                            // Count - 2 is the position just before ▶, where every new page number
                            // goes.
                            PageList.Insert(PageList.Count - 2, midpage);
                        }
                    });
                }

                JObject jObject = null, jObject2 = null;
                int TotalCnt = 0;
                int totalPage = 0;
                int cnt = 0;

                string Keyword = SerachTitle;
                string Send_Str = string.Empty, send_data2 = string.Empty;
                // Assumes the category list has loaded and ComboboxIndex is in range. An empty
                // list throws here, and the outer catch ends the search with the server-failure message.
                string temp = ComboboxList[ComboboxIndex].item;
                SearchStateText = "※ 추출중";
                TotalSearchCount = "0";
                if (temp.Equals("전체"))
                {
                    temp = "";
                }
                // Only idx 1 sends the count request, so for any other idx jObject stays null and
                // the run ends at the null check below with the failure message.
                if (idx == 1)
                {
                    // Send_Str is assigned inside the call and kept: the page loop reuses this
                    // exact query with "&pagenum=" appended. Field names go in the keyword
                    // parameters and values in the word parameters: od_class with no value,
                    // od_cate with the category, od_mall with the encoded search text.
                    jObject = WebControllor.ServerSender(
                     "http://collector.example/lib/control.siso",
                    Send_Str = String.Format("&dbControl={0}&keyword={1}&word={2}&keyword2={3}&word2={4}&keyword3={5}&word3={6}",
                    "setMallDataListCnt", "od_class", "",
                    "od_cate", temp, "od_mall", HttpUtility.UrlEncode(Keyword)));

                    // The second source is fetched once on its own thread, page 1 only, keyed by
                    // the encoded search text. page++ runs after the call and is not used again.
                    int page = 1;
                    // Started only after the count request has returned, so it overlaps the first
                    // page request and is joined just before its rows are merged.
                    CoupangThr = new Thread(() =>
                    {
                        try
                        {
                            jObject2 = WebControllor.ServerSender(
                             "http://storedb.example/lib/control.siso",
                             send_data2 = String.Format("&dbControl={0}&si={1}&gu={2}&name={3}&p={4}",
                             "getSmartstoreinfoData", string.Empty, string.Empty, HttpUtility.UrlEncode(Keyword), page.ToString()));
                            page++;
                        }
                        catch
                        {

                        }
                    });

                    CoupangThr.IsBackground = true;
                    CoupangThr.Start();
                }

                // Stops before any paging when there is no response object, with StartCheck
                // cleared so a new search can be started.
                if (jObject == null)
                {
                    Module_Main.ShowMessageBox(null, "서버로부터 응답을 받던중 실패를 하였습니다. 잠시후 다시시도해주세요.");
                    SearchStateText = string.Empty;
                    StartCheck = false;
                    return;
                }
                // When idx equals THREAD_STATE.ShopUrl the page count comes from "totalpage" and a
                // result other than "Y" counts as no results; otherwise "total" and "maxpageno"
                // are read.
                if (idx == (int)THREAD_STATE.ShopUrl)
                {
                    if (jObject["result"].ToString().Equals("Y"))
                    {
                        // A missing or non-numeric value makes Parse throw, and the outer catch
                        // reports it as a server failure.
                        totalPage = Int32.Parse(jObject["totalpage"].ToString());
                    }
                    else
                    {
                        Module_Main.ShowMessageBox(null, "검색결과가 없습니다.");
                        StartCheck = false;
                        SearchStateText = string.Empty;
                        return;
                    }
                }
                else
                {
                    if (jObject["result"].ToString().Equals("Y"))
                    {
                        TotalCnt = Int32.Parse(jObject["total"].ToString());
                        totalPage = Int32.Parse(jObject["maxpageno"].ToString());
                    }

                    // A result other than "Y" leaves TotalCnt at 0, so it is reported here as no
                    // results.
                    if (TotalCnt < 1)
                    {
                        Module_Main.ShowMessageBox(null, "검색결과가 없습니다.");
                        SearchStateText = string.Empty;
                        StartCheck = false;
                        return;
                    }
                }

                // Pages are requested one after another, 1 to totalPage, each blocking until its
                // response arrives; a totalPage of 0 skips the loop and goes straight to the
                // completion message.
                for (int i = 1; i <= totalPage; i++)
                {
                    jObject = WebControllor.ServerSender(
                        "http://collector.example/lib/control.siso",
                        Send_Str + "&pagenum=" + i.ToString());

                    // A page without a "data" array gives null here, and the foreach over it then
                    // throws into the outer catch.
                    JArray data = jObject["data"] as JArray;


                    // The second source's rows are added before page 1's own rows, so they take
                    // the first row numbers and the page numbering continues across both sources.
                    if (idx == 1 && i == 1)
                    {
                        // This block runs on the first server page only, so the second source's
                        // rows are merged once.
                        if (temp.Contains("전체") || temp.Equals(string.Empty))
                        {
                            // The second thread is waited for; jObject2 is still null when its request
                            // failed, and the run then stops with the failure message.
                            CoupangThr.Join();
                            // Indexing a null jObject2 throws inside this try, so this catch is
                            // what turns a failed second request into the message.
                            try
                            {
                                JArray arr = jObject2["data"] as JArray;
                            }
                            catch
                            {
                                Module_Main.ShowMessageBox(null, "서버로부터 응답을 받던중 실패를 하였습니다. 잠시후 다시시도해주세요.");
                                SearchStateText = string.Empty;
                                StartCheck = false;
                                return;
                            }
                            // Entries with an empty name are skipped before any filter is applied.
                            foreach (JToken Token in jObject2["data"])
                            {
                                if (Token["name"].ToString().Equals(string.Empty))
                                    continue;

                                if (TelChecked)
                                {
                                    try
                                    {
                                        // Substring(0, 3) throws for a phone text shorter than
                                        // three characters; the catch skips that entry, the same
                                        // as any other prefix.
                                        if (!Token["tel"].ToString().Substring(0, 3).Contains("010")
                                        && !Token["tel"].ToString().Substring(0, 3).Contains("011")
                                        && !Token["tel"].ToString().Substring(0, 3).Contains("017"))
                                            continue;
                                    }
                                    catch
                                    {
                                        continue;
                                    }
                                }

                                // Incorporated-company filter: the name must contain a (주) mark,
                                // in full or half, the sign ㈜ or the word 주식회사.
                                if (CorpChecked)
                                {
                                    if (!(Token["name"].ToString().Contains("(주)")
                                        || Token["name"].ToString().Contains("(주")
                                        || Token["name"].ToString().Contains("주)")
                                        || Token["name"].ToString().Contains("주식회사")
                                        || Token["name"].ToString().Contains("㈜")))
                                        continue;
                                }

                                // TotalCnt is incremented here but is not read again after the
                                // empty-result check.
                                ++TotalCnt;

                                Totalinfo totalinfo = new Totalinfo();

                                totalinfo.MarketIcon = "/Resources/ico-cupang.png";

                                // Type is a fixed label, and the fields this source does not send,
                                // category and fax, become "-" through StrToHighpon.
                                totalinfo.Type = StrToHighpon("쿠팡");

                                totalinfo.CompanyName = StrToHighpon(Token["name"].ToString());
                                totalinfo.CEO = StrToHighpon(Token["ceo"].ToString());
                                totalinfo.Cate = StrToHighpon("");
                                totalinfo.URL = StrToHighpon(Token["site"].ToString());
                                totalinfo.Tel = StrToHighpon(Token["tel"].ToString());
                                totalinfo.FAX = StrToHighpon("");
                                totalinfo.Email = StrToHighpon(Token["mail"].ToString());

                                totalinfo.WorkNum = StrToHighpon(Token["bcode"].ToString());
                                totalinfo.Addr = StrToHighpon(Token["address"].ToString());
                                totalinfo.WebNum = StrToHighpon(Token["bcoden"].ToString());

                                // Computed on the worker before the row is added; only this thread
                                // adds to TempStore, so Count + 1 is the number this row will
                                // have.
                                SearchCount = (TempStore.Count + 1).ToString();
                                TotalSearchCount = $"{Int32.Parse(SearchCount):#,0}";

                                // Adds the row on the UI thread. The first 50 rows, _cnt 0 to 49,
                                // also go into StoreList, which is still the separate collection
                                // made at search start, so page 1 shows while it fills. When _cnt
                                // / 50 reaches Allstores.Count a new page opens: _cnt 50 adds
                                // Allstores[1] and button "2", and StoreList switches to that new
                                // page.
                                Module_Main._MainWindow.Dispatcher.Invoke(() =>
                                {
                                    TempStore.Add(totalinfo);
                                    if (_cnt / 50 == 0)
                                        StoreList.Add(totalinfo);

                                    if (_cnt / 50 >= Allstores.Count)
                                    {
                                        Allstores.Add(new ObservableCollection<Totalinfo>());

                                        Page midpage = new Page();
                                        midpage.IDX = ((_cnt / 50) + 1).ToString();
                                        midpage.BackColor = "#eba903";

                                        LastPage = ((_cnt / 50) + 1);

                                        // Count - 3 is the newest number so far, whose highlight
                                        // passes to the new one. Up to page 5 the new number is
                                        // only inserted; from page 6 on, RemoveAt(2) first drops
                                        // the leftmost number, so five stay visible, and page 6,
                                        // opened at _cnt 250, leaves buttons 2 to 6.
                                        if (((_cnt / 50) + 1) <= 5)
                                        {
                                            PageList[PageList.Count - 3].BackColor = "TranParent";
                                            PageList.Insert(PageList.Count - 2, midpage);
                                            StoreList = Allstores[Allstores.Count - 1];
                                        }
                                        else
                                        {
                                            PageList[PageList.Count - 3].BackColor = "TranParent";
                                            PageList.RemoveAt(2);
                                            PageList.Insert(PageList.Count - 2, midpage);
                                            StoreList = Allstores[Allstores.Count - 1];
                                        }
                                    }

                                    // _cnt / 50 is this row's page; _cnt changes only in these
                                    // row-adding calls on the UI thread.
                                    Allstores[_cnt / 50].Add(totalinfo);
                                    _cnt++;
                                });
                                // Moves the grid selection to the last row of the page on screen,
                                // which follows the newest row.
                                Module_Main._MainWindow.Dispatcher.Invoke(() =>
                                {
                                    SelIndex = StoreList.Count - 1;
                                });
                            }
                        }
                    }

                    // Each server page's entries go through the same phone and company filters as
                    // the second source, reading od_tel and od_mall.
                    foreach (JToken Token in data)
                    {
                        ++cnt;

                        if (idx == 1)
                        {
                            if (TelChecked)
                            {
                                try
                                {
                                    if (!Token["od_tel"].ToString().Substring(0, 3).Contains("010") && !Token["od_tel"].ToString().Substring(0, 3).Contains("011") && !Token["od_tel"].ToString().Substring(0, 3).Contains("017"))
                                        continue;
                                }
                                catch
                                {
                                    continue;
                                }
                            }

                            if (CorpChecked)
                            {
                                if (!(Token["od_mall"].ToString().Contains("(주)") || Token["od_mall"].ToString().Contains("(주") || Token["od_mall"].ToString().Contains("주)") || Token["od_mall"].ToString().Contains("주식회사") || Token["od_mall"].ToString().Contains("㈜")))
                                    continue;
                            }

                            ++TotalCnt;
                            int num = 0;
                            // od_class picks the market icon; a value matching none of the three
                            // keeps num 0 and gets the same icon as "N샵".
                            if (Token["od_class"].ToString().Trim().Equals("N샵"))
                                num = 0;
                            else if (Token["od_class"].ToString().Trim().Equals("옥션"))
                                num = 1;
                            else if (Token["od_class"].ToString().Trim().Equals("지마켓"))
                                num = 2;

                            Totalinfo totalinfo = new Totalinfo();
                            if (num == 0)
                                totalinfo.MarketIcon = "/Resources/ico-naver.png";
                            else if (num == 1)
                                totalinfo.MarketIcon = "/Resources/ico-action.png";
                            else if (num == 2)
                                totalinfo.MarketIcon = "/Resources/ico-gmarket.png";


                            totalinfo.Type = StrToHighpon(Token["od_class"].ToString());
                            totalinfo.CompanyName = StrToHighpon(Token["od_mall"].ToString());
                            totalinfo.CEO = StrToHighpon(Token["od_ceo_name"].ToString());
                            totalinfo.Cate = StrToHighpon(Token["od_cate"].ToString());
                            totalinfo.URL = StrToHighpon(Token["od_url"].ToString());
                            // The phone text loses the word "메일", commas and dots before check_num
                            // adds dashes: "010.1234.5678" becomes "01012345678" and then
                            // "010-1234-5678". The filter above tested the raw od_tel.
                            totalinfo.Tel = StrToHighpon(check_num(Token["od_tel"].ToString().Replace("메일", "").Replace(",", "").Replace(".", "").Trim()));
                            totalinfo.FAX = StrToHighpon(Token["od_fax"].ToString());
                            totalinfo.Email = StrToHighpon(Token["od_email"].ToString());
                            totalinfo.WorkNum = StrToHighpon(Token["od_ein"].ToString().Replace("(우", "").Trim());
                            totalinfo.Addr = StrToHighpon(Token["od_addr"].ToString());
                            totalinfo.WebNum = StrToHighpon(Token["od_tong_number"].ToString());

                            SearchCount = (TempStore.Count + 1).ToString();
                            TotalSearchCount = $"{Int32.Parse(SearchCount):#,0}";

                            // Same page bookkeeping as for the second source's rows: one shared
                            // _cnt, 50-row pages and at most five page numbers.
                            Module_Main._MainWindow.Dispatcher.Invoke(() =>
                            {
                                TempStore.Add(totalinfo);
                                if (_cnt / 50 == 0)
                                    StoreList.Add(totalinfo);

                                if (_cnt / 50 >= Allstores.Count)
                                {
                                    Allstores.Add(new ObservableCollection<Totalinfo>());

                                    Page midpage = new Page();
                                    midpage.IDX = ((_cnt / 50) + 1).ToString();
                                    midpage.BackColor = "#eba903";

                                    LastPage = ((_cnt / 50) + 1);

                                    if (((_cnt / 50) + 1) <= 5)
                                    {
                                        PageList[PageList.Count - 3].BackColor = "TranParent";
                                        PageList.Insert(PageList.Count - 2, midpage);
                                        StoreList = Allstores[Allstores.Count - 1];
                                    }
                                    else
                                    {
                                        PageList[PageList.Count - 3].BackColor = "TranParent";
                                        PageList.RemoveAt(2);
                                        PageList.Insert(PageList.Count - 2, midpage);
                                        StoreList = Allstores[Allstores.Count - 1];
                                    }
                                }

                                Allstores[_cnt / 50].Add(totalinfo);
                                _cnt++;
                            });
                            Module_Main._MainWindow.Dispatcher.Invoke(() =>
                            {
                                SelIndex = StoreList.Count - 1;
                            });
                        }
                    }
                }

                // Reached only when every page has been read. Abort is caught below without a
                // message; any other exception ends the run with the failure message.
                Module_Main.ShowMessageBox(null, "검색이 완료되었습니다.");
                SearchStateText = "※ 추출완료";
                StartCheck = false;
            }
            catch(ThreadAbortException)
            {
            }
            catch (Exception)
            {
                Module_Main.ShowMessageBox(null, "서버로부터 응답을 받던중 실패를 하였습니다. 잠시후 다시시도해주세요.");
                SearchStateText = string.Empty;
                StartCheck = false;
            }
        }

        /// <summary>
        /// Returns "-" for text that is empty or only whitespace, otherwise the text unchanged and
        /// untrimmed; a null argument throws at Trim, which in Search reaches the outer catch.
        /// </summary>
        private string StrToHighpon(string str)
        {
            string res = str;
            if (res.Trim().Equals(string.Empty))
                res = "-";

            return res;
        }

        /// <summary>
        /// Inserts dashes into a digits-only phone string by its length: 11 gives 3-4-4, 10 gives
        /// 3-3-4 (2-4-4 for 02), 9 gives 2-3-4. For example "01012345678" becomes "010-1234-5678" and "021234567"
        /// becomes "02-123-4567". Strings that already contain '-' or have any other length come
        /// back trimmed and otherwise unchanged.
        /// </summary>
        private string check_num(string num)
        {
            string notype_num = string.Empty;
            notype_num = num.Trim();
            try
            {
                if (!num.Contains('-'))
                {
                    // The dash check reads the untrimmed num, the length checks read the trimmed
                    // copy. A 10-digit "02" number splits 2-4-4, so "0212345678" gives
                    // "02-1234-5678"; another 10-digit number such as "0311234567" gives
                    // "031-123-4567". Letters are not rejected; only the length counts.
                    if (notype_num.Length == 11)
                        notype_num = notype_num.Substring(0, 3) + '-' + notype_num.Substring(3, 4) + '-' + notype_num.Substring(7);
                    else if (notype_num.Length == 10 && notype_num.StartsWith("02"))
                        notype_num = notype_num.Substring(0, 2) + '-' + notype_num.Substring(2, 4) + '-' + notype_num.Substring(6);
                    else if (notype_num.Length == 10)
                        notype_num = notype_num.Substring(0, 3) + '-' + notype_num.Substring(3, 3) + '-' + notype_num.Substring(6);
                    else if (notype_num.Length == 9)
                        notype_num = notype_num.Substring(0, 2) + '-' + notype_num.Substring(2, 3) + '-' + notype_num.Substring(5);
                }

                return notype_num;
            }
            catch
            {
                return notype_num;
            }
        }

        /// <summary>
        /// Shows the chart column and rebuilds both charts from every row in Allstores when
        /// ChartCheckd is true, otherwise only hides the column. Each chart keeps the five largest
        /// groups as their own bars and adds one "기타" bar with the sum of the rest, which is added
        /// even when that sum is 0. A failure in one chart shows the exception text and does not
        /// stop the other chart's build.
        /// </summary>
        private void ChartOpenClose()
        {
            if (ChartCheckd)
            {
                ChartColumnWidth = "332";

                // Both series are replaced with empty collections first, so a chart whose build
                // fails shows empty rather than the previous data.
                SeriesCollection = new SeriesCollection();

                SeriesCollection2 = new SeriesCollection();

                try
                {
                    SeriesCollection cates = new SeriesCollection();
                    List<Totalinfo> totals = new List<Totalinfo>();
                    foreach (ObservableCollection<Totalinfo> oc in Allstores)
                    {
                        foreach (Totalinfo t in oc)
                            totals.Add(t);
                    }
                    // Groups by trimmed category; rows from the second source carry "-" there and
                    // form their own group. Each distinct category is then counted with a full
                    // pass over all rows.
                    var categorylist = totals.Select(_Tmp => _Tmp.Cate.Trim());

                    categorylist = categorylist.Distinct();

                    Dictionary<string, int> dicCategoryCont = new Dictionary<string, int>();
                    foreach (string Cate in categorylist)
                    {
                        int tmpCnt = (from totalinfo in totals
                                      where Cate == totalinfo.Cate.Trim()
                                      select totalinfo).Count();
                        dicCategoryCont.Add(Cate, tmpCnt);
                    }
                    int I = 0;
                    int sum = 0;
                    foreach (KeyValuePair<string, int> item in dicCategoryCont.OrderByDescending(key => key.Value))
                    {
                        if (I < 5)
                        {
                            // item is a fresh variable on each pass of the foreach, so every label
                            // lambda keeps its own key; LabelPoint shows the key with the bar's X
                            // value in brackets, such as "A(10)".
                            Module_Main._MainWindow.Dispatcher.Invoke(() =>
                            {
                                cates.Add(new RowSeries
                                {
                                    Title = item.Key,
                                    Values = new ChartValues<LiveCharts.Defaults.ObservableValue>() { new LiveCharts.Defaults.ObservableValue(item.Value) },

                                    LabelPoint = chartPoint => string.Format("{1}({0})", chartPoint.X, item.Key),
                                    DataLabels = true,

                                    FontWeight = System.Windows.FontWeights.Regular,
                                    StrokeThickness = 0,
                                    Stroke = null,
                                    RowPadding = 15.0,
                                    Foreground = new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#FFFFFF"))
                                });
                            });
                        }
                        else
                        {
                            sum += item.Value;
                        }
                        I++;
                    }
                    Module_Main._MainWindow.Dispatcher.Invoke(() =>
                    {
                        cates.Add(new RowSeries
                        {
                            Title = "기타",
                            Values = new ChartValues<LiveCharts.Defaults.ObservableValue>() { new LiveCharts.Defaults.ObservableValue(sum) },

                            LabelPoint = chartPoint => string.Format("기타({0})", chartPoint.X),
                            DataLabels = true,

                            FontWeight = System.Windows.FontWeights.Regular,
                            StrokeThickness = 0,
                            Stroke = null,
                            RowPadding = 15,
                            Foreground = new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#FFFFFF"))
                        });
                    });
                    SeriesCollection = cates;
                }
                catch (Exception ex) { System.Windows.MessageBox.Show(ex.ToString()); }

                // The region chart is built the same way from the same rows, in its own try so the
                // category chart set above stays in place if this one fails.
                try
                {
                    SeriesCollection cates = new SeriesCollection();
                    List<Totalinfo> totals = new List<Totalinfo>();
                    foreach (ObservableCollection<Totalinfo> oc in Allstores)
                    {
                        foreach (Totalinfo t in oc)
                            totals.Add(t);
                    }

                    // The region is the first space-separated word of the address; "-"
                    // placeholders and words without 시 or 도 are left out of this chart, so its
                    // bars can add up to fewer than the row count.
                    var categorylist = totals.Select(_Tmp => (_Tmp.Addr.Split(' ')[0]).Trim());

                    categorylist = categorylist.Distinct();

                    Dictionary<string, int> dicCategoryCont = new Dictionary<string, int>();
                    foreach (string Cate in categorylist)
                    {

                        if (Cate.IndexOf("시") != -1 || Cate.IndexOf("도") != -1)
                        {
                            int tmpCnt = (from totalinfo in totals
                                          where Cate == (totalinfo.Addr.Split(' ')[0]).Trim()
                                          select totalinfo).Count();

                            // Shortens region names for the labels. Different spellings can map to
                            // one label, for example 서울특별시 and 서울시 both to 서울, and their counts
                            // are added together.
                            string Data = Cate.Replace("서울특별시", "서울").Replace("서울시", "서울")
                                                     .Replace("충청북도", "충북").Replace("충청남도", "충남")
                                                     .Replace("경상남도", "경남").Replace("경상북도", "경북")
                                                     .Replace("전라북도", "전북").Replace("전라남도", "전남")
                                                     .Replace("울산광역시", "울산").Replace("부산광역시", "부산")
                                                     .Replace("인천광역시", "인천").Replace("대구광역시", "대구")
                                                     .Replace("대전광역시", "대전").Replace("광주광역시", "광주")
                                                     .Replace("세종특별자치시", "세종").Replace("제주특별자치도", "제주")

                                                     .Replace("춘천시", "춘천").Replace("수원시", "수원")
                                                     .Replace("경기도", "경기").Replace("강원도", "강원")
                                                     .Replace("성남시", "성남").Replace("안양시", "안양")
                                                     .Replace("안산시", "안산").Replace("용인시", "용인");

                            // A shortened name already present adds its count to the existing
                            // entry instead of a second key, which Dictionary.Add would reject
                            // with an exception.
                            if (dicCategoryCont.ContainsKey(Data))
                            {
                                dicCategoryCont[Data] += tmpCnt;
                                continue;
                            }

                            dicCategoryCont.Add(Data, tmpCnt);
                        }
                    }

                    int I = 0;
                    int sum = 0;
                    // Same top-five and "기타" split as the category chart.
                    foreach (KeyValuePair<string, int> item in dicCategoryCont.OrderByDescending(key => key.Value))
                    {
                        if (I < 5)
                        {
                            Module_Main._MainWindow.Dispatcher.Invoke(() =>
                            {
                                cates.Add(new RowSeries
                                {
                                    Title = item.Key,
                                    Values = new ChartValues<LiveCharts.Defaults.ObservableValue>() { new LiveCharts.Defaults.ObservableValue(item.Value) },

                                    LabelPoint = chartPoint => string.Format("{1}({0})", chartPoint.X, item.Key),
                                    DataLabels = true,
                                    FontWeight = System.Windows.FontWeights.Regular,
                                    StrokeThickness = 0,
                                    Stroke = null,
                                    RowPadding = 15.0,
                                    Foreground = new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#FFFFFF"))
                                });
                            });
                        }
                        else
                        {
                            sum += item.Value;
                        }
                        I++;
                    }
                    Module_Main._MainWindow.Dispatcher.Invoke(() =>
                    {
                        cates.Add(new RowSeries
                        {
                            Title = "기타",
                            Values = new ChartValues<LiveCharts.Defaults.ObservableValue>() { new LiveCharts.Defaults.ObservableValue(sum) },

                            LabelPoint = chartPoint => string.Format("기타({0})", chartPoint.X),
                            DataLabels = true,

                            FontWeight = System.Windows.FontWeights.Regular,
                            StrokeThickness = 0,
                            Stroke = null,
                            RowPadding = 15,

                            Foreground = new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#FFFFFF"))
                        });
                    });
                    SeriesCollection2 = cates;
                }
                catch (Exception ex) { System.Windows.MessageBox.Show(ex.ToString()); }
            }
            else if (!ChartCheckd)
            {
                // Unchecking only hides the column; the series keep their last contents.
                ChartColumnWidth = "0";
            }
        }

        /// <summary>
        /// After a yes to the confirmation, clears the shown page's rows and all other results of
        /// the search and resets the search inputs. A live thread is aborted without waiting for it
        /// to end. PageList becomes empty, so the pager has no buttons until the next search builds
        /// them.
        /// </summary>
        private void init(Thread thr, ObservableCollection<Totalinfo> totals)
        {
            // Checks only the page now shown.
            if (StoreList.Count <= 0)
            {
                Module_Main.ShowMessageBox(null, "초기화 할 데이터가 없습니다");
                return;
            }
            Module_Main.ShowMessageBoxYesNo(null, "현재 페이지를 초기화 하겠습니까?");
            if (Module_Main.MessageBox)
            {
                if (thr != null)
                    if (thr.IsAlive == true)
                        thr.Abort();

                ComboboxIndex = 0;

                // totals is the StoreList passed by ResetCommand, so this empties the shown page's
                // collection before the other lists are replaced.
                totals.Clear();
                TempStore.Clear();
                PageList = new ObservableCollection<Page>();
                Allstores = new List<ObservableCollection<Totalinfo>>();
                StoreList = new ObservableCollection<Totalinfo>();
                Product.Clear();

                SerachTitle = string.Empty;
                CorpChecked = false;
                TelChecked = false;
                SearchStateText = string.Empty;
                TotalSearchCount = "0";
                ChartColumnWidth = "0";
                ChartCheckd = false;

                // Clears the shared answer so the next yes/no check starts from false.
                Module_Main.MessageBox = false;
            }
        }

        /// <summary>
        /// Exports TempStore, every row of the search in arrival order, as a CSV on the desktop.
        /// The file name carries the local time formatted as yyyyMMddHHmmss and the row count
        /// before "개". Any exception, such as a file with that name being open elsewhere, ends in
        /// the single save-failure message.
        /// </summary>
        private void SaveExc()
        {
            try
            {
                if (TempStore.Count <= 0)
                {
                    Module_Main.ShowMessageBox(null, "저장할 항목이 없습니다.");
                    return;
                }

                string save_Str = "[";
                foreach (Totalinfo value in TempStore)
                {
                    if (save_Str != "[")
                    {
                        save_Str += ",";
                    }
                    save_Str += "{\"type\":\"" + value.Type.ToString() + "\",\"companyname\":\"" + value.CompanyName.ToString() + "\",\"ceo\":\"" + value.CEO.ToString().Replace(',', ' ').Trim() + "\",\"cate\":\"" +
                        value.Cate.ToString() + "\",\"url\":\"" + value.URL.ToString() + "\",\"tel\":\"" + value.Tel.ToString() + "\",\"fax\":\"" + value.FAX.ToString() + "\",\"email\":\"" +
                        value.Email.ToString() + "\",\"worknum\":\"" + value.WorkNum.ToString() + "\",\"addr\":\"" + value.Addr.ToString().Replace(',', ' ').Trim() + "\",\"webnum\":\"" + value.WebNum.ToString() +
                        "\"}";
                }
                save_Str += "]";
                Excel(TempStore.ToList(), "[오픈마켓 판매자 수집기_통합수집_" + DateTime.Now.ToString(@"yyyyMMddHHmmss").Replace('.', ' ').Replace(':', ' ') + "] " + TempStore.Count.ToString() + "개",
               "구분,상호,대표자명,카테고리,URL,전화번호,팩스번호,이메일,사업자등록번호,주소,통신판매업번호\n");
            }
            catch (Exception ex) { Console.WriteLine(ex.ToString()); Module_Main.ShowMessageBox(null, "추출내용을 저장하지 못했습니다. 파일이 열려 있는지 확인 후 다시시도해주세요."); }
        }

        /// <summary>
        /// Writes a header and one line per row in the system ANSI code page, with
        /// Encoding.Default. Commas in company name, CEO, category and address become spaces, and
        /// the fields are written unquoted. Dots and '*' are removed from the file name before ".csv" is added.
        /// </summary>
        public void Excel(List<Totalinfo> infoList, string filename, string columNames)
        {
            // FileMode.Create overwrites a file of the same name, so two exports in the same
            // second with the same row count end up as one file.
            FileStream fs
                = new FileStream(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory), filename.Replace("*", "").Replace(".", "")) + ".csv",
                FileMode.Create, System.IO.FileAccess.Write);
            StreamWriter sw = new StreamWriter(fs, Encoding.Default);
            // columNames is written as given, so the caller supplies its trailing newline.
            sw.Write(columNames);
            foreach (Totalinfo info in infoList)
            {
                string outstr = string.Empty;

                outstr += info.Type + ",";

                outstr += info.CompanyName.Replace(',', ' ').Trim() + ",";

                outstr += info.CEO.Replace(',', ' ').Trim() + ",";

                outstr += info.Cate.Replace(',', ' ').Trim() + ",";

                outstr += info.URL + ",";

                outstr += info.Tel + ",";

                outstr += info.FAX + ",";

                outstr += info.Email + ",";

                outstr += info.WorkNum + ",";

                outstr += info.Addr.Replace(',', ' ').Trim() + ",";

                // Every field, the last one too, is followed by a comma, so each data line has
                // twelve fields against the header's eleven, the last one empty, and ends in "\n"
                // alone.
                outstr += info.WebNum + ",";

                outstr += "\n";
                sw.Write(outstr);
            }

            sw.Close();
            fs.Close();

            Module_Main.ShowMessageBox(null, "[통합수집]탭 추출내용이 바탕화면에 저장되었습니다.");
        }

        /// <summary>
        /// Handles a pager click. Arrow buttons move the highlight or the five-number window, a
        /// number shows its own page, and each path ends by pointing StoreList at one of Allstores.
        /// Numbers are parsed from IDX, and number n shows Allstores[n - 1].
        /// </summary>
        private void ChagePage(object p)
        {
            if (p == null)
                return;

            Page view = p as Page;

            if (view.IDX == "...")
                return;

            // Returns without change while Module_Main.IsWorking returns true for
            // THREAD_STATE.Working.
            if (Module_Main.IsWorking((int)THREAD_STATE.Working)) return;

            // Rebuilds the pager from scratch with numbers 1 to the smaller of 5 and LastPage,
            // page 1 current; with LastPage 8 the buttons become 1 to 5, and with LastPage -1 no
            // number is added.
            if (view.IDX == "◀◀")
            {
                // PageList[2] is the leftmost number; if it is 1 and current, the first page is
                // already shown.
                if (Int32.Parse(PageList[2].IDX) <= 1 && PageList[2].BackColor == "#eba903")
                {
                    Module_Main.ShowMessageBox("", "첫번째 페이지입니다.");
                    return;
                }

                for (int i = 0; i < PageList.Count(); i++)
                    PageList[i].BackColor = "Transparent";

                Page mid = new Page();

                PageList.Clear();

                Page start = new Page();
                start.Visible1 = "Hidden";
                start.Visible2 = "Visible";
                start.Width = "0";

                start.Width1 = "Auto";
                start.Height1 = "Auto";

                start.Path = "/Resources/Ico_fast_arrow_left.png";
                start.IDX = "◀◀";
                PageList.Add(start);


                start = new Page();
                start.IDX = "◀";
                start.Visible1 = "Hidden";
                start.Visible2 = "Visible";
                start.Width = "0";

                start.Width1 = "5";
                start.Height1 = "10";
                start.Path = "/Resources/pager_left_left.png";
                PageList.Add(start);

                // The loop breaks at 6, and only i == 1 gets the current-page color.
                for (int i = 1; i <= LastPage; i++)
                {
                    mid = new Page();

                    if (i == 1)
                    {
                        mid.BackColor = "#eba903";
                    }
                    else if (i <= 5)
                    {
                        mid.BackColor = "Trasparent";
                    }
                    else
                    {
                        break;
                    }
                    mid.IDX = i.ToString();
                    PageList.Add(mid);
                }


                start = new Page();
                start.IDX = "▶";
                start.Visible1 = "Hidden";
                start.Visible2 = "Visible";
                start.Width = "0";

                start.Width1 = "5";
                start.Height1 = "10";
                start.Path = "/Resources/pager_left_lright.png";
                PageList.Add(start);

                start = new Page();
                start.IDX = "▶▶";
                start.Visible1 = "Hidden";
                start.Visible2 = "Visible";
                start.Width = "0";

                start.Width1 = "Auto";
                start.Height1 = "Auto";

                start.Path = "/Resources/Ico_fast_arrow_right.png";
                start.border = "1,1,1,1";
                PageList.Add(start);

                // Allstores[0] becomes the shown page, replacing the separate first-page
                // collection that the search filled.
                StoreList = Allstores[0];
                return;
            }
            // Builds the pager as for ◀◀ but with the window LastPage - 4 to LastPage, numbers
            // below 1 skipped and LastPage current. For LastPage 8 that is 4 to 8; for LastPage 3,
            // i starts at -1 and only 1 to 3 are added.
            if (view.IDX == "▶▶")
            {
                // PageList[Count - 3] is the rightmost number.
                if (Int32.Parse(PageList[PageList.Count() - 3].IDX) >= LastPage && PageList[PageList.Count() - 3].BackColor == "#eba903")
                {
                    Module_Main.ShowMessageBox("", "마지막 페이지입니다.");
                    return;
                }

                for (int i = 0; i < PageList.Count(); i++)
                    PageList[i].BackColor = "Transparent";

                Page mid = new Page();


                PageList.Clear();

                Page start = new Page();
                start.Visible1 = "Hidden";
                start.Visible2 = "Visible";
                start.Width = "0";

                start.Width1 = "Auto";
                start.Height1 = "Auto";

                start.Path = "/Resources/Ico_fast_arrow_left.png";
                start.IDX = "◀◀";
                PageList.Add(start);

                start = new Page();
                start.IDX = "◀";
                start.Visible1 = "Hidden";
                start.Visible2 = "Visible";
                start.Width = "0";

                start.Width1 = "5";
                start.Height1 = "10";
                start.Path = "/Resources/pager_left_left.png";
                PageList.Add(start);

                for (int i = LastPage - 4; i <= LastPage; i++)
                {
                    mid = new Page();

                    if (i == LastPage)
                    {
                        mid.BackColor = "#eba903";
                    }
                    else if (i >= 1)
                    {
                        mid.BackColor = "Trasparent";
                    }
                    else
                    {
                        continue;
                    }
                    mid.IDX = i.ToString();
                    PageList.Add(mid);
                }





                start = new Page();
                start.IDX = "▶";
                start.Visible1 = "Hidden";
                start.Visible2 = "Visible";
                start.Width = "0";

                start.Width1 = "5";
                start.Height1 = "10";
                start.Path = "/Resources/pager_left_lright.png";
                PageList.Add(start);

                start = new Page();
                start.IDX = "▶▶";
                start.Visible1 = "Hidden";
                start.Visible2 = "Visible";
                start.Width = "0";

                start.Width1 = "Auto";
                start.Height1 = "Auto";

                start.Path = "/Resources/Ico_fast_arrow_right.png";
                start.border = "1,1,1,1";
                PageList.Add(start);

                // LastPage is 1-based, so its rows are Allstores[LastPage - 1].
                StoreList = Allstores[LastPage - 1];
                return;
            }

            // Three cases: page 1 is current and only a message appears; the current number is not
            // leftmost and the highlight moves one number left; the leftmost number is current and
            // the window shifts left by one.
            if (view.IDX == "◀")
            {
                if (Int32.Parse(PageList[2].IDX) <= 1 && PageList[2].BackColor == "#eba903")
                {
                    Module_Main.ShowMessageBox("", "첫번째 페이지입니다.");
                    return;
                }
                else if (PageList[2].BackColor != "#eba903")
                {
                    int check = 0;
                    // Scans from the rightmost number leftward: the current one loses its color
                    // and sets check to 1, and the next number met, the one to its left, becomes
                    // current with check 2. For buttons 3 to 7 with 5 current, 4 becomes current
                    // and StoreList shows Allstores[3]. The loop stops at index 3, so index 2 is
                    // left to the fallback below.
                    for (int i = PageList.Count() - 3; i >= 3; i--)
                    {
                        if (PageList[i].BackColor == "#eba903")
                        {
                            PageList[i].BackColor = "Transparent";
                            check = 1;
                        }
                        else if (check == 1)
                        {
                            check = 2;
                            PageList[i].BackColor = "#eba903";
                            StoreList = Allstores[Int32.Parse(PageList[i].IDX) - 1];
                        }
                        else
                        {
                            PageList[i].BackColor = "Transparent";
                        }
                    }

                    // With nothing found to the left, the first number shown becomes current.
                    if (check != 2)
                    {
                        PageList[2].BackColor = "#eba903";
                        StoreList = Allstores[Int32.Parse(PageList[2].IDX) - 1];
                    }
                    return;
                }

                // The leftmost number is current and above 1: the rightmost number is dropped and
                // the one before the leftmost is inserted at index 2, so buttons 4 to 8 with 4
                // current become 3 to 7 with 3 current.
                for (int i = 0; i < PageList.Count(); i++)
                    PageList[i].BackColor = "Transparent";

                PageList.RemoveAt(PageList.Count - 3);
                Page midpage = new Page();

                midpage.IDX = (Int32.Parse(PageList[2].IDX) - 1).ToString();
                midpage.BackColor = "#eba903";

                PageList.Insert(2, midpage);
                StoreList = Allstores[Int32.Parse(midpage.IDX) - 1];
                return;
            }
            // Mirror of ◀: a message when LastPage is current, a one-step move of the highlight
            // when the current number is not rightmost, otherwise a shift of the window to the
            // right.
            if (view.IDX == "▶")
            {
                if (Int32.Parse(PageList[PageList.Count() - 3].IDX) >= LastPage && PageList[PageList.Count() - 3].BackColor == "#eba903")
                {
                    Module_Main.ShowMessageBox("", "마지막 페이지입니다.");
                    return;
                }
                else if (PageList[PageList.Count() - 3].BackColor != "#eba903")
                {
                    int check = 0;
                    // Scans left to right from index 2 to Count - 4, moving the highlight one
                    // number right; for 3 to 7 with 5 current, 6 becomes current. When the current
                    // number sits at Count - 4 the loop ends before the rightmost number, which
                    // the fallback below then marks.
                    for (int i = 2; i <= PageList.Count() - 4; i++)
                    {
                        if (PageList[i].BackColor == "#eba903")
                        {
                            PageList[i].BackColor = "Transparent";
                            check = 1;
                        }
                        else if (check == 1)
                        {
                            check = 2;
                            PageList[i].BackColor = "#eba903";
                            StoreList = Allstores[Int32.Parse(PageList[i].IDX) - 1];
                        }
                        else
                        {
                            PageList[i].BackColor = "Transparent";
                        }
                    }

                    if (check != 2)
                    {
                        PageList[PageList.Count() - 3].BackColor = "#eba903";
                        StoreList = Allstores[Int32.Parse(PageList[PageList.Count - 3].IDX) - 1];
                    }
                    return;
                }
                // The rightmost number is current and below LastPage: the leftmost number is
                // removed and the number after the rightmost is added before ▶, so buttons 3 to 7
                // with 7 current and LastPage 9 become 4 to 8 with 8 current.
                for (int i = 0; i < PageList.Count(); i++)
                    PageList[i].BackColor = "Transparent";

                PageList.RemoveAt(2);
                Page midpage = new Page();
                midpage.IDX = (Int32.Parse(PageList[PageList.Count -
                    3].IDX) + 1).ToString();
                midpage.BackColor = "#eba903";


                PageList.Insert(PageList.Count - 2, midpage);
                StoreList = Allstores[Int32.Parse(midpage.IDX) - 1];

                return;
            }

            // A number button: every highlight is cleared, the clicked one becomes current and its
            // page is shown; the window itself does not move.
            for (int i = 0; i < PageList.Count(); i++)
                PageList[i].BackColor = "Transparent";

            view.BackColor = "#eba903";

            StoreList = Allstores[Int32.Parse(view.IDX) - 1];
        }
    }
}
