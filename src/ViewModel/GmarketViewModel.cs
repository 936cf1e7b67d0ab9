/*
 * Collects seller records from a remote server for one tab of a WPF window, shows them in a grid
 * split into pages of 50 rows, and can chart them by category and region or save them as a CSV
 * file. The constructor loads the category list on a background thread. StartCommand runs Search
 * on a worker thread kept in Module_Main.Tab4_thr. Search fills the static TempStore with every
 * accepted row and splits the same rows into per-page buckets in Allstores. PageList holds the
 * pager buttons, and ChagePage points StoreList at the bucket of the chosen page. Search makes
 * every change to a bound collection through the main window dispatcher.
 */
using LiveCharts;
using LiveCharts.Defaults;
using LiveCharts.Wpf;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using 오픈마켓판매자수집기.Model;

namespace 오픈마켓판매자수집기.ViewModel
{
    /// <summary>
    /// Each bindable property below stores its value in a backing field and raises a change
    /// notification under its own name, which is what makes the bound view refresh. Several
    /// workflows share fields here: Search and ChagePage both depend on the PageList layout and on
    /// the page arithmetic of _cnt, Allstores and LastPage.
    /// </summary>
    public class GmarketViewModel : ObservableObject, IPageViewModel
    {
        MainWindowModel _mainWindowModel = null;
        /// <summary>
        /// Holds the thread that loads categories, started once in the constructor. It is separate
        /// from the search worker, which is stored in Module_Main.Tab4_thr so that the stop and
        /// reset commands can reach it.
        /// </summary>
        Thread Back_thr;
        /// <summary>
        /// Sets ChartCheckd to false, starts the category loader and returns without waiting for
        /// it. ComboboxList can therefore still be empty for a short time after construction, or
        /// stay empty if the request fails.
        /// </summary>
        public GmarketViewModel(MainWindowModel mainWindowModel)
        {
            _mainWindowModel = mainWindowModel;
            ChartCheckd = false;

            // The whole thread body sits inside one try block. A failed request, a null response
            // or a response without a "data" array therefore ends in the error message below, and
            // no unhandled exception reaches the background thread.
            Back_thr = new Thread(new ThreadStart(() =>
            {
                try
                {
                    // Runs on a background thread so the window opens without waiting for the
                    // category request; the combo box is only filled through the dispatcher.
                    JObject jobject = WebControllor.ServerSender("http://sellerdata.example/lib/control.siso", "&dbControl=setMallDataCateListCnt&keyword=od_class&word=지마켓");

                    // Categories are gathered and sorted on the worker thread, so the dispatcher
                    // only receives the finished list.
                    List<string> Sort_STR = new List<string>();

                    // A missing "data" key makes the indexer return null, and the foreach then
                    // throws into the catch below. A null jobject ends the same way.
                    foreach (var read in jobject["data"])
                    {
                          // Sellers with an empty category would add a blank item, so they are
                          // left out of the list.
                          if (!read["od_cate"].ToString().Equals(string.Empty))
                        {
                            // Nothing is de-duplicated here, so a category that appears twice in
                            // the response appears twice in the combo box.
                            Sort_STR.Add(read["od_cate"].ToString());
                        }
                    }
                    // The parameterless Sort uses the default string comparer, which is
                    // culture-sensitive. The combo order therefore follows the current culture's
                    // rules for Hangul and Latin text.
                    Sort_STR.Sort();

                    // Invoke is synchronous, so this thread waits until the UI thread has added
                    // every item to the bound ComboboxList.
                    Module_Main._MainWindow.Dispatcher.Invoke(() =>
                    {
                        // "전체" is always item 0; Search treats that entry as no category filter.
                        Comboboxinfo _info = new Comboboxinfo();
                        _info.item = "전체";
                        ComboboxList.Add(_info);

                        foreach(var _tmp in Sort_STR)
                        {
                            Comboboxinfo info = new Comboboxinfo();
                            info.item = _tmp;
                            ComboboxList.Add(info);
                        }

                    });
                }
                catch(Exception)
                {
                    // Any failure leaves ComboboxList empty, or partly filled if it happened
                    // during the adds, and shows this message once. The thread does not retry.
                    Module_Main.ShowMessageBox(null, "카테고리를 불러오는데 실패하였습니다.");
                }
            }));
            // A background thread does not keep the process alive if the window closes during the
            // request.
            Back_thr.IsBackground = true;
            Back_thr.Start();

        }
        /// <summary>
        /// Constant identifier returned through IPageViewModel.
        /// </summary>
        public string Name { get { return "GmarketViewModel"; } }
        #region 테이블 데이터 삽입

        /// <summary>
        /// Number of rows accepted in the current search. It drives all page arithmetic: row _cnt
        /// goes into bucket _cnt / 50. Search resets it to 0, and it is only incremented inside
        /// dispatcher calls.
        /// </summary>
        int _cnt = 0;
        /// <summary>
        /// Width of the chart column as a string. "0" collapses it, and ChartOpenClose sets "332"
        /// when the charts are shown. Search and init both reset it to "0".
        /// </summary>
        public string ChartColumnWidth
        {
            get
            {
                return _ChartColumnWidth;
            }
            set
            {
                _ChartColumnWidth = value;
                OnPropertyChanged("ChartColumnWidth");
            }
        }
        private string _ChartColumnWidth = "0";

    
        /// <summary>
        /// ChartOpenClose reads this flag to decide between building the charts and collapsing the
        /// column. init sets it back to false.
        /// </summary>
        public bool ChartCheckd
        {
            get
            {
                return _ChartCheckd;
            }
            set
            {
                _ChartCheckd = value;
                OnPropertyChanged("ChartCheckd");
            }
        }
        private bool _ChartCheckd;

        /// <summary>
        /// When true, Search keeps only rows whose raw phone number starts with a mobile prefix. It
        /// is read once per row, so changing it during a run affects the rows that follow.
        /// </summary>
        public bool TelChecked
        {
            get
            {
                return _TelChecked;
            }
            set
            {
                _TelChecked = value;
                OnPropertyChanged("TelChecked");
            }
        }
        private bool _TelChecked;

        /// <summary>
        /// When true, Search keeps only rows whose company name carries an incorporation marker.
        /// Like TelChecked, it is read again for every row.
        /// </summary>
        public bool CorpChecked
        {
            get
            {
                return _CorpChecked;
            }
            set
            {
                _CorpChecked = value;
                OnPropertyChanged("CorpChecked");
            }
        }
        private bool _CorpChecked;

        /// <summary>
        /// Search reads this text once at the start and sends it URL-encoded as the word3 value. A
        /// null title comes out of the interpolation as an empty value.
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
        private string _SerachTitle;

        /// <summary>
        /// Index into ComboboxList. Index 0 is the "전체" entry, which means no category filter, and
        /// init sets the index back to 0.
        /// </summary>
        public int ComboboxIndex
        {
            get
            {
                return _ComboboxIndex;
            }
            set
            {
                _ComboboxIndex = value;
                OnPropertyChanged("ComboboxIndex");
            }
        }
        private int _ComboboxIndex = 0;

        /// <summary>
        /// The collection the grid shows. Paging replaces it instead of editing it, pointing it at
        /// one of the Allstores buckets. Rows later added to that bucket therefore appear on screen
        /// directly.
        /// </summary>
        public ObservableCollection<Gmarketinfo> StoreList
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
        ObservableCollection<Gmarketinfo> _StoreList = new ObservableCollection<Gmarketinfo>();

        /// <summary>
        /// Filled only by the constructor's background thread, through the dispatcher. Search
        /// indexes it with ComboboxIndex.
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
        ObservableCollection<Comboboxinfo> _ComboboxList = new ObservableCollection<Comboboxinfo>();

        /// <summary>
        /// Pager buttons in a fixed order: "◀◀", "◀", up to five numbered pages, then "▶" and "▶▶".
        /// All code here addresses the first numbered button as index 2 and the last one as Count -
        /// 3.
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
        ObservableCollection<Page> _PageList = new ObservableCollection<Page>();

        /// <summary>
        /// One collection per page of 50 rows, where index n holds page n + 1. This is a public
        /// field, so assigning a new list raises no change notification.
        /// </summary>
        public List<ObservableCollection<Gmarketinfo>> Allstores = new List<ObservableCollection<Gmarketinfo>>();

        /// <summary>
        /// Set back to false whenever a search completes, finds no results, fails or is stopped.
        /// </summary>
        public bool StartCheck
        {
            get
            {
                return _StartCheck;
            }
            set
            {
                _StartCheck = value;
                OnPropertyChanged("StartCheck");
            }
        }
        private bool _StartCheck;
        #endregion

        #region 테이블 컬럼 UI
        /// <summary>
        /// Default column widths in pixels, kept as strings for binding, until SizeChange
        /// recalculates them from the window width.
        /// </summary>
        private string _CompyNameWidth = "100";
        private string _CEOWidth = "80";
        private string _CateWidth = "80";
        private string _URLWidth = "120";
        private string _TelWidth = "100";
        private string _FAXWidth = "120";
        private string _EmailWidth = "120";
        private string _AddrWidth = "180";
        public string CompyNameWidth
        {
            get
            {
                return _CompyNameWidth;
            }
            set
            {
                _CompyNameWidth = value;
                OnPropertyChanged("CompyNameWidth");
            }
        }

        public string CEOWidth
        {
            get
            {
                return _CEOWidth;
            }
            set
            {
                _CEOWidth = value;
                OnPropertyChanged("CEOWidth");
            }
        }

        public string CateWidth
        {
            get
            {
                return _CateWidth;
            }
            set
            {
                _CateWidth = value;
                OnPropertyChanged("CateWidth");
            }
        }

        public string URLWidth
        {
            get
            {
                return _URLWidth;
            }
            set
            {
                _URLWidth = value;
                OnPropertyChanged("URLWidth");
            }
        }

        public string TelWidth
        {
            get
            {
                return _TelWidth;
            }
            set
            {
                _TelWidth = value;
                OnPropertyChanged("TelWidth");
            }
        }

        public string FAXWidth
        {
            get
            {
                return _FAXWidth;
            }
            set
            {
                _FAXWidth = value;
                OnPropertyChanged("FAXWidth");
            }
        }

        public string EmailWidth
        {
            get
            {
                return _EmailWidth;
            }
            set
            {
                _EmailWidth = value;
                OnPropertyChanged("EmailWidth");
            }
        }

        public string AddrWidth
        {
            get
            {
                return _AddrWidth;
            }
            set
            {
                _AddrWidth = value;
                OnPropertyChanged("AddrWidth");
            }
        }
        #endregion
        #region 세로현황

        /// <summary>
        /// Status line. It reads "※ 추출중" while running, "※ 추출완료" on completion and "※ 추출중지" after a
        /// stop, and is empty after no results, a failure or a reset.
        /// </summary>
        public string SearchStateText
        {
            get
            {
                return _SearchStateText;
            }
            set
            {
                _SearchStateText = value;
                OnPropertyChanged("SearchStateText");
            }
        }

        /// <summary>
        /// Accepted-row count as a plain string. Search computes it as TempStore.Count + 1 just
        /// before adding each row.
        /// </summary>
        public string SearchCount
        {
            get
            {
                return _SearchCount;
            }
            set
            {
                _SearchCount = value;
                OnPropertyChanged("SearchCount");
            }
        }

        /// <summary>
        /// The same count with group separators from the current culture; with comma grouping,
        /// 12345 shows as "12,345". It is set to "0" at the start of each search and by init.
        /// </summary>
        public string TotalSearchCount
        {
            get
            {
                return _TotalSearchCount;
            }
            set
            {
                _TotalSearchCount = value;
                OnPropertyChanged("TotalSearchCount");
            }
        }

        /// <summary>
        /// Search sets this after each accepted row to StoreList.Count - 1, so the last row of the
        /// displayed page is selected. The default of -1 means no selection.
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
        private string _SearchStateText = string.Empty;
        private string _SearchCount = "0";
        private string _TotalSearchCount = "0";
        private int _SelIndex = -1;
        #endregion
        #region 페이지

        /// <summary>
        /// Page-range text bound to the view, starting at "1". These properties notify through
        /// RaisePropertyChanged.
        /// </summary>
        public string SPage
        {
            get
            {
                return _SPage;
            }
            set
            {
                _SPage = value;
                RaisePropertyChanged("SPage");

            }
        }
        public string EPage
        {
            get
            {
                return _EPage;
            }
            set
            {
                _EPage = value;
                RaisePropertyChanged("EPage");
            }
        }
        public string ReCnt
        {
            get
            {
                return _ReCnt;
            }
            set
            {
                _ReCnt = value;
                RaisePropertyChanged("ReCnt");
            }
        }
        public string ReCntUD
        {
            get
            {
                return _ReCntUD;
            }
            set
            {
                _ReCntUD = value;
                RaisePropertyChanged("ReCntUD");
            }
        }
        public string StarUD
        {
            get
            {
                return _StarUD;
            }
            set
            {
                _StarUD = value;
                RaisePropertyChanged("StarUD");
            }
        }
        private string _SPage = "1";
        private string _EPage = "1";
        private string _ReCnt = "50";
        private string _ReCntUD = "▲";
        private string _StarUD = "▲";
        /// <summary>
        /// Search resets these counters and StarC to -1 at the start of every run.
        /// </summary>
        private int SP = -1, EP = -1, RCnt = -1;
        private double StarC = -1;
        /// <summary>
        /// Flips ReCntUD for "R", or StarUD for "S", between ▲ and ▼. Any other Type leaves both
        /// unchanged.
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

        #endregion
        #region 차트
        /// <summary>
        /// Series for the category chart. ChartOpenClose first assigns an empty collection and only
        /// assigns the built one at the end. A build that throws therefore leaves an empty chart
        /// rather than the previous data.
        /// </summary>
        private LiveCharts.SeriesCollection _SeriesCollection = new SeriesCollection();
        public LiveCharts.SeriesCollection SeriesCollection
        {
            get { return _SeriesCollection; }
            set
            {
                _SeriesCollection = value;
                RaisePropertyChanged("SeriesCollection");
            }
        }

        /// <summary>
        /// Series for the region chart, replaced in the same two steps as SeriesCollection.
        /// </summary>
        private LiveCharts.SeriesCollection _SeriesCollection2 = new SeriesCollection();
        public LiveCharts.SeriesCollection SeriesCollection2
        {
            get { return _SeriesCollection2; }
            set
            {
                _SeriesCollection2 = value;
                RaisePropertyChanged("SeriesCollection2");
            }
        }
        #endregion
        /// <summary>
        /// Search and init both clear this dictionary.
        /// </summary>
        private Dictionary<string, int> Product = new Dictionary<string, int>();
        /// <summary>
        /// Set to the new page number each time the row loop opens a bucket, so row 50 sets it to 2
        /// and row 100 sets it to 3. The bucket for page 1 is created before the loop and does not
        /// set it. Search resets it to -1.
        /// </summary>
        private int LastPage = -1;
        private string Work_Delay = "";


        /// <summary>
        /// Each command is created on first access and then cached, so the view always receives the
        /// same instance.
        /// </summary>
        private ICommand _ChartMapCommand;
        private ICommand _StartCommand;
        private ICommand _StopCommand;
        private ICommand _ResetCommand;
        private ICommand _SaveExcCommand;
        private ICommand _ChangeCommand;
        private ICommand _GotolinkCommand;
        /// <summary>
        /// Runs ChartOpenClose and ignores the command parameter.
        /// </summary>
        public ICommand ChartMapCommand
        {
            get
            {
                if (_ChartMapCommand == null)
                {
                    _ChartMapCommand = new RelayCommand(
                        param => ChartOpenClose()
                        );
                }
                return _ChartMapCommand;
            }
        }
        /// <summary>
        /// Runs GmarketExe, which decides whether a new search thread may start.
        /// </summary>
        public ICommand StartCommand
        {
            get
            {
                if (_StartCommand == null)
                {
                    _StartCommand = new RelayCommand(
                        param => GmarketExe()
                        );
                }
                return _StartCommand;
            }
        }
        /// <summary>
        /// Runs GmarketExeStop, which asks for confirmation before aborting the worker.
        /// </summary>
        public ICommand StopCommand
        {
            get
            {
                if (_StopCommand == null)
                {
                    _StopCommand = new RelayCommand(
                        param => GmarketExeStop()
                        );
                }
                return _StopCommand;
            }
        }
        /// <summary>
        /// Module_Main.Tab4_thr and StoreList are read when the command executes, not when it is
        /// created. The reset therefore acts on the current worker and the page currently shown.
        /// </summary>
        public ICommand ResetCommand
        {
            get
            {
                if (_ResetCommand == null)
                {
                    _ResetCommand = new RelayCommand(
                        param => init(Module_Main.Tab4_thr, StoreList)
                        );
                }
                return _ResetCommand;
            }
        }
        public ICommand SaveExcCommand
        {
            get
            {
                if (_SaveExcCommand == null)
                {
                    _SaveExcCommand = new RelayCommand(
                        param => SaveExc()
                        );
                }
                return _SaveExcCommand;
            }
        }
        /// <summary>
        /// The parameter is the Page bound to the pager button that was clicked.
        /// </summary>
        public ICommand ChangeCommand
        {
            get
            {
                if (_ChangeCommand == null)
                {
                    _ChangeCommand = new RelayCommand(
                        p => ChagePage(p)
                        );
                }
                return _ChangeCommand;
            }
        }
          /// <summary>
          /// The parameter is the grid row, expected to be a Gmarketinfo.
          /// </summary>
          public ICommand GotolinkCommand
        {
            get
            {
                if (_GotolinkCommand == null)
                {
                    _GotolinkCommand = new RelayCommand(
                        param => Golink(param)
                        );
                }
                return _GotolinkCommand;
            }
        }
        #region Size 조절

        /// <summary>
        /// Columns share 82% of the window width. The fractions add up to 0.96, so for a 1000-pixel
        /// window the columns take 820 × 0.96 ≈ 787 pixels.
        /// </summary>
        public void SizeChange()
        {
            // ActualWidth is the rendered width, so this only gives useful values after layout. At
            // 0 every column becomes "0". ToString formats with the current culture's decimal
            // separator.
            double _w = Module_Main._MainWindow.ActualWidth;
            double CalcWidth = 0.82 * _w;

            CompyNameWidth = (CalcWidth * 0.11).ToString();
            CEOWidth = (CalcWidth * 0.08).ToString();
            CateWidth = (CalcWidth * 0.08).ToString();
            URLWidth = (CalcWidth * 0.13).ToString();
            TelWidth = (CalcWidth * 0.11).ToString();
            FAXWidth = (CalcWidth * 0.13).ToString();
            EmailWidth = (CalcWidth * 0.13).ToString();
            AddrWidth = (CalcWidth * 0.19).ToString();

        }
        #endregion

        /// <summary>
        /// Asks before discarding existing results. Both branches refuse to start while any worker
        /// reports itself busy.
        /// </summary>
        private void GmarketExe()
        {
            // When rows already exist, the user must confirm first. Module_Main.MessageBox holds
            // the answer of the last yes/no dialog.
            if (StoreList.Count > 0)
            {
                Module_Main.ShowMessageBoxYesNo(null, "기존 데이터가 초기화 됩니다.\r초기화 하시겠습니까?");

                if (Module_Main.MessageBox)
                {
                    // The flag is cleared right after it is read, so a stale yes cannot answer the
                    // next dialog.
                    Module_Main.MessageBox = false;
                    // If IsWorking reports true for the Working state, nothing starts and no
                    // message is shown here.
                    if (Module_Main.IsWorking((int)THREAD_STATE.Working))
                        return;

                    // The new thread replaces Module_Main.Tab4_thr, which the stop, reset and
                    // paging code later read.
                    Module_Main.Tab4_thr = new Thread(new ThreadStart(() =>
                    {
                        Search((int)THREAD_STATE.Extract);
                    }));
                    // A background thread does not keep the process alive after the window closes.
                    Module_Main.Tab4_thr.IsBackground = true;
                    Module_Main.Tab4_thr.Start();
                }
            }
            else
            {
                // Same guard and the same thread setup for the case where no rows exist yet, so no
                // confirmation is asked.
                if (Module_Main.IsWorking((int)THREAD_STATE.Working))
                    return;
                Module_Main.Tab4_thr = new Thread(new ThreadStart(() =>
                {
                    Search((int)THREAD_STATE.Extract);
                }));
                Module_Main.Tab4_thr.IsBackground = true;
                Module_Main.Tab4_thr.Start();
            }
        }

        private void GmarketExeStop()
        {
            // Only a live worker can be stopped. With no thread, or one that has already ended,
            // the command does nothing.
            if (Module_Main.Tab4_thr != null && Module_Main.Tab4_thr.IsAlive)
            {
                Module_Main.ShowMessageBoxYesNo(null, "[G마켓]탭 추출중지 하겠습니까?");
                // Answering no leaves the worker running.
                if (!Module_Main.MessageBox) return;
                // Abort raises ThreadAbortException inside Search, which is caught there; Join
                // waits until the worker has really ended before the state is reset.
                Module_Main.Tab4_thr.Abort();
                Module_Main.Tab4_thr.Join();
                // These run after Join, so the worker can no longer overwrite them.
                StartCheck = false;
                SearchStateText = "※ 추출중지";
            }
        }
        protected void Golink(object p)
        {
            // A null parameter, for example from a click outside any row, opens nothing.
            if (p == null) return;

            // A parameter of another type gives null here. Reading info.URL then throws into the
            // empty catch, so nothing opens.
            Gmarketinfo info = p as Gmarketinfo;

            try
            {
                Uri uri;
                // Values that do not form an http or https address are ignored.
                if (!TryGetWebUri(info.URL, out uri)) return;
                // Process.Start with a URL string opens it through the shell, normally in the
                // default browser. Any exception is swallowed by the catch below.
                System.Diagnostics.Process.Start(uri.AbsoluteUri);
            }
            catch
            {

            }
        }

        private static bool TryGetWebUri(string value, out Uri uri)
        {
            uri = null;
            // Null, empty and whitespace-only values are rejected before parsing.
            if (string.IsNullOrWhiteSpace(value)) return false;
            string text = value.Trim();
            // The trimmed text is parsed, so surrounding spaces from the data do not fail the
            // test.
            if (Uri.TryCreate(text, UriKind.Absolute, out uri))
                return uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps;
            // Text that already contains "://" but failed to parse does not get a second try with
            // a prefix.
            if (!text.Contains("://") && Uri.TryCreate("http://" + text, UriKind.Absolute, out uri))
                return uri.Host.Contains('.');
            // Reached only when neither form parses. uri is cleared so callers never get a partial
            // result together with false.
            uri = null;
            return false;
        }

        /// <summary>
        /// Runs on a worker thread. Resets all paging state, queries the seller count, then pulls
        /// every server page and buckets accepted rows into pages of 50, marshalling every
        /// collection change onto the UI thread.
        /// </summary>
        private void Search(int idx = (int)THREAD_STATE.Extract)
        {
            // These counters are reset on the worker thread before any dispatcher call, so a rerun
            // starts its page arithmetic from zero.
            SP = -1;
            EP = -1;
            RCnt = -1;
            StarC = -1;
            _cnt = 0;
            LastPage = -1;

            // An abort from GmarketExeStop or init lands in the empty ThreadAbortException handler
            // at the end. The runtime raises that exception again after the handler, so the thread
            // still ends, and that path updates no status.
            try
            {

                // Collections bound to the UI are rebuilt on the dispatcher thread, because an
                // ObservableCollection must be changed on the thread that owns its bindings.
                Module_Main._MainWindow.Dispatcher.Invoke(() =>
                {
                    // StoreList may be one of the previous run's Allstores buckets, so this
                    // empties the page that was on screen. TempStore is static, so clearing it
                    // empties the rows every instance sees.
                    StoreList.Clear();
                    TempStore.Clear();
                    // The pager starts over with just the four arrow buttons. Numbered buttons are
                    // added later in the run.
                    PageList = new ObservableCollection<Page>();
                    Allstores = new List<ObservableCollection<Gmarketinfo>>();
                    StoreList = new ObservableCollection<Gmarketinfo>();
                    Product.Clear();
                    ChartColumnWidth = "0";
                    // The arrow buttons carry image paths and size values and show their image
                    // element. The left pair goes first and the right pair is added after it.
                    Page p = new Page();
                    p.Visible1 = "Hidden";
                    p.Visible2 = "Visible";
                    p.Width = "0";
                    p.Width1 = "Auto";
                    p.Height1 = "Auto";
                    p.Path = "/Resources/Ico_fast_arrow_left.png";
                    p.IDX = "◀◀";
                    PageList.Add(p); p = new Page();
                    p.IDX = "◀";
                    p.Visible1 = "Hidden";
                    p.Visible2 = "Visible";
                    p.Width = "0";
                    p.Width1 = "5";
                    p.Height1 = "10";
                    p.Path = "/Resources/pager_left_left.png";
                    PageList.Add(p);
                    p = new Page();
                    p.IDX = "▶";
                    p.Visible1 = "Hidden";
                    p.Visible2 = "Visible";
                    p.Width = "0";
                    p.Width1 = "5";
                    p.Height1 = "10";
                    p.Path = "/Resources/pager_left_lright.png";
                    PageList.Add(p);
                    p = new Page();
                    p.IDX = "▶▶";
                    p.Visible1 = "Hidden";
                    p.Visible2 = "Visible";
                    p.Width = "0";
                    p.Width1 = "Auto";
                    p.Height1 = "Auto";
                    p.Path = "/Resources/Ico_fast_arrow_right.png";
                    // Only the "▶▶" button gets a border value.
                    p.border = "1,1,1,1";
                    PageList.Add(p);
                });

                // _cnt is reset to 0 just above, so this block always runs and adds the page "1"
                // button and its empty bucket before any row arrives.
                if (_cnt == 0)
                {
                    Module_Main._MainWindow.Dispatcher.Invoke(() =>
                    {
                        if (!PageList.Any(x => x.IDX == "1"))
                        {
                            Page page = new Page();
                            page.BackColor = "#eba903";
                            // _cnt is 0 here, so the label is "1" and the bucket added next is
                            // Allstores[0].
                            page.IDX = (_cnt / 50 + 1).ToString();
                            Allstores.Add(new ObservableCollection<Gmarketinfo>());
                            // Inserting at Count - 2 keeps the two right arrow buttons last; the
                            // numbered buttons start at index 2 after the two left arrows.
                            PageList.Insert(PageList.Count - 2, page);
                        }
                    });
                }

                JObject jobject = null;

                // Counts counts accepted rows, while ii counts every row read, whether it passes
                // the filters or not. MAX is the number of server pages to request.
                int Counts = 0;
                int _TotalCnt = 0;
                int MAX = 0;
                int ii = 0;

                // The title and the category are read once, so editing them during a run does not
                // change the query.
                string str_title = SerachTitle;
                // Stays empty unless idx is Extract; in that case it holds the count query, which
                // is reused for every page request. If the category list failed to load,
                // ComboboxList is empty, and indexing it throws into the general catch, which
                // shows the server-failure message.
                string jobject_str = string.Empty;
                // Index 0 of the combo list is the "전체" entry added in the constructor, which is
                // sent as an empty category so the server does not filter by it.
                string od_cate = ComboboxList[ComboboxIndex].item;


                #region 웹 연결 방식

                // The status is set before the count request, so the view shows it while the
                // request is running.
                SearchStateText = "※ 추출중";
                TotalSearchCount = "0";
                if (od_cate.Equals("전체"))
                {
                    od_cate = string.Empty;
                }

                // Only this worker state builds a query; for any other state jobject stays null
                // and the server-failure message is shown.
                if (idx == (int)THREAD_STATE.Extract)
                {
                    // With "전체" selected, od_cate is empty, so word2 is sent with no value.
                    jobject_str = $"&dbControl=setMallDataListCnt&keyword=od_class&word=지마켓&keyword2=od_cate&word2={od_cate}&keyword3=od_mall&word3={System.Web.HttpUtility.UrlEncode(str_title)}";
                    // A null return skips all processing and leads to the server-failure branch
                    // below.
                    jobject = WebControllor.ServerSender("http://sellerdata.example/lib/control.siso", jobject_str);
                }


                if (jobject != null)
                {
                    // The two branches read different result fields: "totalpage" for the other
                    // worker state, "total" and "maxpageno" for this one.
                    if (idx == (int)THREAD_STATE.ShopUrl)
                    {
                        if (jobject["result"].ToString().Equals("Y"))
                        {
                            MAX = int.Parse(jobject["totalpage"].ToString());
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

                        if (jobject["result"].ToString().Equals("Y"))
                        {
                            // int.Parse throws on a non-numeric value, which ends the search
                            // through the general catch.
                            _TotalCnt = int.Parse(jobject["total"].ToString());
                            // For example, total 120 with maxpageno 3 makes the loop below send
                            // three page requests.
                            MAX = int.Parse(jobject["maxpageno"].ToString());
                        }
                        // A count response without result "Y" leaves _TotalCnt at 0 and is
                        // reported as no results.
                        if (_TotalCnt < 1)
                        {
                            Module_Main.ShowMessageBox(null, "검색결과가 없습니다.");
                            StartCheck = false;
                            SearchStateText = string.Empty;
                            return;
                        }
                    }

                    // Server pages are 1-based and fetched one request each; MAX comes from
                    // "maxpageno" on the count query, so each page is requested by appending
                    // pagenum to the same query string that produced the count.
                    for (int TP = 1; TP <= MAX; TP++)
                    {
                        // An exception from any page request ends the whole search in the general
                        // catch. Rows collected from earlier pages stay in TempStore and
                        // Allstores.
                        jobject = WebControllor.ServerSender("http://sellerdata.example/lib/control.siso", jobject_str + $"&pagenum={TP}");

                        // The as cast yields null when "data" is missing or is not an array, and
                        // the foreach then throws into the same catch.
                        JArray itemArray = jobject["data"] as JArray;

                        foreach (JToken token in itemArray)
                        {
                            ii++;
                            // Rows are only turned into records in the Extract state. In any other
                            // state they are counted in ii and then dropped.
                            if (idx == (int)THREAD_STATE.Extract)
                            {
                                if (TelChecked)
                                {
                                    // For example, "01012345678" passes on "010", while
                                    // "0212345678" starts with "021" and is skipped. The test
                                    // reads the raw od_tel before check_num adds dashes.
                                    try
                                    {
                                        // Only numbers whose first three characters are 010, 011
                                        // or 017 pass the mobile filter; a number shorter than
                                        // three characters throws in Substring and is skipped by
                                        // the catch.
                                        if (!token["od_tel"].ToString().Substring(0, 3).Contains("010") && !token["od_tel"].ToString().Substring(0, 3).Contains("011") && !token["od_tel"].ToString().Substring(0, 3).Contains("017"))
                                            continue;
                                    }
                                    catch
                                    {
                                        continue;
                                    }
                                }

                                // Rows that fail the marker test are skipped without a trace.
                                // There is no else branch, so they are neither counted nor shown.
                                if (CorpChecked)
                                {
                                    // A company counts as incorporated if its name holds any of
                                    // these markers, including half-open forms such as "(주" or
                                    // "주)".
                                    if (token["od_mall"].ToString().Contains("(주)") ||
                                        token["od_mall"].ToString().Contains("(주") ||
                                        token["od_mall"].ToString().Contains("주)") ||
                                        token["od_mall"].ToString().Contains("주식회사") ||
                                        token["od_mall"].ToString().Contains("㈜"))
                                    {
                                        // Counts goes up only for rows that pass both filters.
                                        Counts++;
                                        // Each field is read from the row token and passed through
                                        // StrToHighpon, so blank values show as "-". A row that
                                        // lacks any of these keys throws on ToString and ends the
                                        // search through the general catch.
                                        Gmarketinfo info = new Gmarketinfo();
                                        info.CompanyName = StrToHighpon(token["od_mall"].ToString());
                                        info.CEO = StrToHighpon(token["od_ceo_name"].ToString());
                                        info.Cate = StrToHighpon(token["od_cate"].ToString());
                                        info.URL = StrToHighpon(token["od_url"].ToString());
                                        // check_num runs first, so a blank number is trimmed to
                                        // empty and then becomes "-".
                                        info.Tel = StrToHighpon(check_num(token["od_tel"].ToString()));
                                        info.FAX = StrToHighpon(token["od_fax"].ToString());
                                        info.Email = StrToHighpon(token["od_email"].ToString());
                                        info.Addr = StrToHighpon(token["od_addr"].ToString());

                                        // SearchCount is derived from TempStore before the row is
                                        // added, so it is one ahead of the list until the Invoke
                                        // below runs.
                                        SearchCount = (TempStore.Count + 1).ToString();
                                        // SearchCount was just formatted from an int, so this
                                        // parse always succeeds. 1234 shows as "1,234".
                                        TotalSearchCount = string.Format("{0:#,0}", int.Parse(SearchCount));

                                        // Invoke is synchronous, so the worker does not read the
                                        // next row until the UI thread has stored this one.
                                        Module_Main._MainWindow.Dispatcher.Invoke(() =>
                                        {
                                            // TempStore gets every accepted row in arrival order.
                                            // Saving and the row counter read from it.
                                            TempStore.Add(info);
                                            // Only rows of the first page go straight into the
                                            // visible list; later rows reach the screen through
                                            // Allstores when their page is created and bound.
                                            if (_cnt / 50 == 0)
                                                StoreList.Add(info);
                                            // A new page bucket opens every 50 accepted rows: _cnt
                                            // 0..49 fill page 1, _cnt 50 opens page 2, _cnt 100
                                            // opens page 3, and so on.
                                            if (_cnt / 50 >= Allstores.Count)
                                            {
                                                // For example, when _cnt reaches 50, Allstores.Count
                                                // is 1, so this adds bucket 1, which is page 2.
                                                Allstores.Add(new ObservableCollection<Gmarketinfo>());
                                                Page page = new Page();
                                                page.IDX = (_cnt / 50 + 1).ToString();
                                                page.BackColor = "#eba903";


                                                // Row 50 sets 2 and row 250 sets 6.
                                                LastPage = _cnt / 50 + 1;
                                                // The pager shows at most five numbered buttons. Up
                                                // to page 5 the new button is appended; from page 6
                                                // the oldest numbered button at index 2 is dropped
                                                // so the window slides forward.
                                                if (_cnt / 50 + 1 <= 5)
                                                {
                                                    // PageList.Count - 3 is the last numbered button,
                                                    // because the list always ends with the two arrow
                                                    // buttons "▶" and "▶▶".
                                                    PageList[PageList.Count - 3].BackColor = "TranParent";
                                                    // For page 2, the last numbered button is "1". It
                                                    // loses its highlight, and "2" is inserted before
                                                    // "▶" with the highlight colour.
                                                    PageList.Insert(PageList.Count - 2, page);
                                                    // Switching the bound list to the newest bucket
                                                    // makes the grid follow the page that is being
                                                    // filled.
                                                    StoreList = Allstores[Allstores.Count - 1];
                                                }
                                                else
                                                {
                                                    // For page 6 the window 1–5 becomes 2–6: the button
                                                    // at index 2 ("1") is removed and "6" is inserted
                                                    // before the arrows.
                                                    PageList[PageList.Count - 3].BackColor = "TranParent";
                                                    PageList.RemoveAt(2);
                                                    PageList.Insert(PageList.Count - 2, page);
                                                    // The grid follows the new page here too, as in the
                                                    // branch above.
                                                    StoreList = Allstores[Allstores.Count - 1];

                                                }
                                            }
                                            // Allstores is indexed by _cnt / 50, so this relies on
                                            // the bucket for that index having been added just
                                            // above.
                                            Allstores[_cnt / 50].Add(info);
                                            // _cnt is only advanced on the UI thread inside
                                            // Invoke, so the page arithmetic above always sees a
                                            // consistent count.
                                            _cnt++;
                                        });
                                        Module_Main._MainWindow.Dispatcher.Invoke(() =>
                                        {
                                            // A second, separate Invoke, so the selection is set
                                            // after the row is already in StoreList.
                                            SelIndex = StoreList.Count - 1;
                                        });
                                    }
                                }
                                else
                                {
                                    // Without the corporation filter, every row that passed the
                                    // phone filter is accepted. The steps below repeat the
                                    // corporation branch line for line, so a change to one branch
                                    // has to be made in the other as well.
                                    Counts++;
                                    Gmarketinfo info = new Gmarketinfo();
                                    info.CompanyName = StrToHighpon(token["od_mall"].ToString());
                                    info.CEO = StrToHighpon(token["od_ceo_name"].ToString());
                                    info.Cate = StrToHighpon(token["od_cate"].ToString());
                                    info.URL = StrToHighpon(token["od_url"].ToString());
                                    info.Tel = StrToHighpon(check_num(token["od_tel"].ToString()));
                                    info.FAX = StrToHighpon(token["od_fax"].ToString());
                                    info.Email = StrToHighpon(token["od_email"].ToString());
                                    info.Addr = StrToHighpon(token["od_addr"].ToString());


                                    // Counted from TempStore before the add, as in the branch
                                    // above.
                                    SearchCount = (TempStore.Count + 1).ToString();
                                    TotalSearchCount = string.Format("{0:#,0}", int.Parse(SearchCount));
                                    // Same synchronous hand-off to the UI thread: store the row,
                                    // open a page if needed, then file the row into its bucket.
                                    Module_Main._MainWindow.Dispatcher.Invoke(() =>
                                    {
                                        TempStore.Add(info);
                                        if (_cnt / 50 == 0)
                                            StoreList.Add(info);
                                        // A new bucket opens every 50 accepted rows, as in the
                                        // corporation branch.
                                        if (_cnt / 50 >= Allstores.Count)
                                        {
                                            Allstores.Add(new ObservableCollection<Gmarketinfo>());
                                            Page page = new Page();
                                            page.IDX = (_cnt / 50 + 1).ToString();
                                            page.BackColor = "#eba903";


                                            LastPage = _cnt / 50 + 1;
                                            // The same five-button sliding window as above.
                                            if (_cnt / 50 + 1 <= 5)
                                            {
                                                PageList[PageList.Count - 3].BackColor = "TranParent";
                                                PageList.Insert(PageList.Count - 2, page);
                                                StoreList = Allstores[Allstores.Count - 1];
                                            }
                                            else
                                            {
                                                PageList[PageList.Count - 3].BackColor = "TranParent";
                                                PageList.RemoveAt(2);
                                                PageList.Insert(PageList.Count - 2, page);
                                                StoreList = Allstores[Allstores.Count - 1];

                                            }
                                        }
                                        // Row _cnt lands in bucket _cnt / 50. For example, row 137
                                        // goes to bucket 2, which is page 3.
                                        Allstores[_cnt / 50].Add(info);
                                        _cnt++;
                                    });
                                    // Selects the last row of the displayed page after each add.
                                    Module_Main._MainWindow.Dispatcher.Invoke(() =>
                                    {
                                        SelIndex = StoreList.Count - 1;
                                    });
                                }
                            }
                        }
                    }
                    // Reached after every server page has been read, even when the filters
                    // accepted no rows. In that case TotalSearchCount stays "0".
                    Module_Main.ShowMessageBox(null, "검색이 완료되었습니다.");
                    SearchStateText = "※ 추출완료";
                    StartCheck = false;
                }
                else
                {
                    // jobject is null here when the count request returned nothing or when idx was
                    // not Extract.
                    Module_Main.ShowMessageBox(null, "서버로부터 응답을 받던중 실패를 하였습니다. 잠시후 다시시도해주세요.");
                    SearchStateText = string.Empty;
                    StartCheck = false;
                }

                #endregion
            }
            catch (ThreadAbortException)
            {

            }
            catch (Exception)
            {
                // Parse errors, missing fields, failed requests and an empty combo list all end
                // here. Rows already added stay in TempStore and Allstores.
                Module_Main.ShowMessageBox(null, "서버로부터 응답을 받던중 실패를 하였습니다. 잠시후 다시시도해주세요.");
                SearchStateText = string.Empty;
                StartCheck = false;
            }
        }
        /// <summary>
        /// Blank or whitespace-only values become "-" so grid cells and CSV fields are never empty.
        /// </summary>
        private string StrToHighpon(string str)
        {
            // str must not be null, because Trim would throw. "  " becomes "-", while " a " comes
            // back unchanged, spaces included.
            string ReStr = str;
            if (ReStr.Trim().Equals(string.Empty)) ReStr = "-";
            return ReStr;
        }

        /// <summary>
        /// Adds dashes only to numbers without any: 11 digits split 3-4-4, 10 split 3-3-4 (2-4-4 for 02), 9 split
        /// 2-3-4. "01012345678" becomes "010-1234-5678"; other lengths are returned trimmed.
        /// </summary>
        private string check_num(string num)
        {
            // Only the trimmed copy is reformatted and returned. A null argument throws at the
            // Trim, before the try block.
            string _item = string.Empty;
            _item = num.Trim();

            try
            {
                // Any dash in the input means the value is returned as given, only trimmed.
                if (!num.Contains('-'))
                {
                    // Examples: "0212345678" becomes "02-1234-5678", "0311234567" becomes
                    // "031-123-4567" and "021234567" becomes "02-123-4567". An 8-digit number is
                    // returned unchanged.
                    if (_item.Length == 11)
                        _item = _item.Substring(0, 3) + "-" + _item.Substring(3, 4) + "-" + _item.Substring(7);
                    else if (_item.Length == 10 && _item.StartsWith("02"))
                        _item = _item.Substring(0, 2) + "-" + _item.Substring(2, 4) + "-" + _item.Substring(6);
                    else if (_item.Length == 10)
                        _item = _item.Substring(0, 3) + "-" + _item.Substring(3, 3) + "-" + _item.Substring(6);
                    else if (_item.Length == 9)
                        _item = _item.Substring(0, 2) + "-" + _item.Substring(2, 3) + "-" + _item.Substring(5);
                }
                // The trimmed value, with dashes added if a length rule matched.
                return _item;
            }
            catch
            {
                // The Substring calls only run for lengths that fit them, so this returns the
                // trimmed value in every case.
                return _item;
            }
        }


        /// <summary>
        /// Builds two bar charts from every collected row: the five largest categories and the five
        /// largest regions, with the remainder summed into "기타".
        /// </summary>
        private void ChartOpenClose()
        {
            // Reads the current ChartCheckd value. True builds both charts from all collected
            // rows; false only collapses the column.
            if (ChartCheckd)
            {
                // Opens the chart column at a fixed width before the data is built.
                ChartColumnWidth = "332";
                SeriesCollection = new SeriesCollection();
                SeriesCollection2 = new SeriesCollection();
                #region 차트 데이터 삽입

                try
                {
                    // The series are built in a local collection and published in one assignment
                    // at the end of the block.
                    SeriesCollection S = new SeriesCollection();
                    List<Gmarketinfo> _TmpList = new List<Gmarketinfo>();

                    // 모든 정보를 임시 리스트에 담습니다.
                    foreach (ObservableCollection<Gmarketinfo> TmpRe in Allstores)
                    {
                        foreach (Gmarketinfo re in TmpRe)
                            _TmpList.Add(re);
                    }

                    // Categories are compared trimmed, so values that differ only by surrounding
                    // spaces count as one.
                    var query = _TmpList.Select(_Tmp => _Tmp.Cate.Trim());
                    query = query.Distinct();

                    Dictionary<string, int> dic = new Dictionary<string, int>();

                    // Cate values come through StrToHighpon, so none is null and blank ones are
                    // grouped under "-".
                    foreach (var Cate in query)
                    {
                        int Cnt = _TmpList.Where(C => Cate == C.Cate.Trim()).Count();
                        // The keys are distinct after Distinct, so Add cannot hit a duplicate.
                        dic.Add(Cate, Cnt);
                    }

                    // jj counts the groups seen so far, and sum collects the counts of every group
                    // after the fifth.
                    int jj = 0;
                    int sum = 0;

                    // 많앗던 순으로 정렬합니다.
                    foreach (var item in dic.OrderByDescending(key => key.Value))
                    {
                        // 5개까지 추가
                        if (jj < 5)
                        {
                            // For example, counts 40, 30, 20, 10, 5, 3 and 2 give five bars, and
                            // "기타" gets 3 + 2 = 5. OrderByDescending is stable, so groups with
                            // equal counts keep the order in which the dictionary lists them.
                            Module_Main._MainWindow.Dispatcher.Invoke(() =>
                            {
                                // Each label reads as name(value). item is the foreach variable,
                                // which C# gives a fresh instance per iteration, so every label
                                // lambda keeps its own key.
                                S.Add(new RowSeries
                                {
                                    Title = item.Key,
                                    Values = new ChartValues<ObservableValue> { new ObservableValue(item.Value) },

                                    // Labeling 지정
                                    LabelPoint = chartPoint => string.Format("{1}({0})", chartPoint.X, item.Key),
                                    DataLabels = true,     //차트에 표시할 지 여부
                                    FontWeight = FontWeights.Regular,
                                    StrokeThickness = 0,   //표시 둘레 굵기 (Stroke의 두께)
                                    Stroke = null,         //표시 둘레(Stroke) 색
                                    RowPadding = 15,        //라벨과 차트의 거리
                                    Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFFFFF"))  //Label 폰트 색              
                                });
                            });
                        }
                        else sum += item.Value;
                        // Incremented for every group, so only the first five in sorted order get
                        // bars.
                        jj++;
                    }
                    // The "기타" bar is always added, even when its sum is 0 because there were five
                    // or fewer groups.
                    Module_Main._MainWindow.Dispatcher.Invoke(() =>
                    {
                        S.Add(new RowSeries
                        {
                            Title = "기타",
                            Values = new ChartValues<ObservableValue> { new ObservableValue(sum) },

                            // Labeling 지정
                            LabelPoint = chartPoint => string.Format("기타({0})", chartPoint.X),
                            DataLabels = true,     //차트에 표시할 지 여부
                            FontWeight = FontWeights.Regular,
                            StrokeThickness = 0,   //표시 둘레 굵기 (Stroke의 두께)
                            Stroke = null,         //표시 둘레(Stroke) 색
                            RowPadding = 15,        //라벨과 차트의 거리
                            Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFFFFF"))  //Label 폰트 색              
                        });
                    });

                    // Publishing the finished collection makes the view replace the empty chart
                    // set above.
                    SeriesCollection = S;
                }
                catch (Exception ex)
                {
                    // Shows the full exception text in a standard message box and leaves the
                    // category chart empty. The region chart is still attempted.
                    MessageBox.Show(ex.ToString());
                }

                #endregion

                #region 차트 - 지역별 데이터 삽입
                try
                {
                    // Built the same way as the category chart, but grouped by the first word of
                    // the address.
                    SeriesCollection S = new SeriesCollection();
                    List<Gmarketinfo> _TmpList = new List<Gmarketinfo>();

                    // 모든 정보를 임시 리스트에 담습니다.
                    foreach (ObservableCollection<Gmarketinfo> TmpRe in Allstores)
                    {
                        foreach (Gmarketinfo re in TmpRe)
                            _TmpList.Add(re);
                    }

                    // The region is the first space-separated word of the address; addresses
                    // starting with a space give an empty region, which the "시"/"도" test below
                    // drops.
                    var query = _TmpList.Select(_Tmp => _Tmp.Addr.Split(' ')[0].Trim());
                    // Distinct runs on the full first words, so "서울특별시" and "서울시" stay separate
                    // until they are shortened below.
                    query = query.Distinct();

                    Dictionary<string, int> dic = new Dictionary<string, int>();

                    // 도시 구분
                    foreach (var Cate in query)
                    {
                        // Only first words containing "시" or "도" are treated as regions; other
                        // first words are not charted at all.
                        if (Cate.IndexOf("시") != -1 || Cate.IndexOf("도") != -1)
                        {
                            // Counts rows by their raw first word, before any shortening.
                            int Cnt = _TmpList.Where(C => Cate == C.Addr.Split(' ')[0].Trim()).Count();
                            // The replacements run in order on the whole word. "경기도" becomes "경기",
                            // while a word not on the list, such as "고양시", keeps its full form. An
                            // address of "-" from StrToHighpon has neither "시" nor "도" and never
                            // reaches this point.
                            string _key = Cate.Replace("서울특별시", "서울").Replace("서울시", "서울")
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
                            // Different spellings can shorten to the same key, such as "서울특별시" and
                            // "서울시"; their counts are summed.
                            if (dic.ContainsKey(_key))
                            {
                                // For example, 20 rows with "서울특별시" and 5 with "서울시" both become
                                // "서울" and give one bar of 25.
                                dic[_key] += Cnt;
                                continue;
                            }

                            dic.Add(_key, Cnt);
                        }
                    }
                    // The same top-five cut and "기타" sum as the category chart.
                    int jj = 0;
                    int sum = 0;

                    foreach (var item in dic.OrderByDescending(key => key.Value))
                    {
                        if (jj < 5)
                        {
                            Module_Main._MainWindow.Dispatcher.Invoke(() =>
                            {
                                S.Add(new RowSeries
                                {
                                    Title = item.Key,
                                    Values = new ChartValues<ObservableValue> { new ObservableValue(item.Value) },

                                    // Labeling 지정
                                    LabelPoint = chartPoint => string.Format("{1}({0})", chartPoint.X, item.Key),
                                    DataLabels = true,     //차트에 표시할 지 여부
                                    FontWeight = FontWeights.Regular,
                                    StrokeThickness = 0,   //표시 둘레 굵기 (Stroke의 두께)
                                    Stroke = null,         //표시 둘레(Stroke) 색
                                    RowPadding = 15,        //라벨과 차트의 거리
                                    Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFFFFF"))  //Label 폰트 색              
                                });

                            });
                        }
                        else sum += item.Value;
                        jj++;
                    }
                    Module_Main._MainWindow.Dispatcher.Invoke(() =>
                    {
                        S.Add(new RowSeries
                        {
                            Title = "기타",
                            Values = new ChartValues<ObservableValue> { new ObservableValue(sum) },

                            // Labeling 지정
                            LabelPoint = chartPoint => string.Format("기타({0})", chartPoint.X),
                            DataLabels = true,     //차트에 표시할 지 여부
                            FontWeight = FontWeights.Regular,
                            StrokeThickness = 0,   //표시 둘레 굵기 (Stroke의 두께)
                            Stroke = null,         //표시 둘레(Stroke) 색
                            RowPadding = 15,        //라벨과 차트의 거리
                            Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFFFFF"))  //Label 폰트 색              
                        });
                    });

                    // Publishes the region series in one assignment.
                    SeriesCollection2 = S;
                }
                catch (Exception ex)
                {
                    // Shows the full exception text in a standard message box and leaves the
                    // region chart empty.
                    MessageBox.Show(ex.ToString());
                }
                #endregion
            }
            else if (!ChartCheckd)
            {
                // Hiding leaves the old series in place. They are rebuilt the next time the charts
                // open.
                ChartColumnWidth = "0";
            }

        }
        /// <summary>
        /// 리스트 초기화
        /// </summary>
        /// <param name="thr"></param>
        /// <param name="lv"></param>
        private void init(Thread thr, ObservableCollection<Gmarketinfo> lv)
        {
            // The check reads the displayed StoreList, not TempStore.
            if (!(StoreList.Count > 0))
            {
                Module_Main.ShowMessageBox(null, "초기화 할 데이터가 없습니다");
                return;
            }
            // Asks for confirmation. The answer arrives in Module_Main.MessageBox.
            Module_Main.ShowMessageBoxYesNo(null, "현재 페이지를 초기화 하겠습니까?");
            if (Module_Main.MessageBox)
            {
                // A running search is aborted before its collections are cleared.
                if (thr != null && thr.IsAlive)
                    thr.Abort();
                // Index 0 is the "전체" entry, so the category filter goes back to none.
                ComboboxIndex = 0;
                // lv is the StoreList that ResetCommand passed in, so this empties the displayed
                // bucket before it is replaced.
                lv.Clear();
                // TempStore is static, so this also clears the rows any other instance reads.
                TempStore.Clear();
                // PageList is left empty, without even the arrow buttons, until the next Search
                // rebuilds it.
                PageList = new ObservableCollection<Page>();
                Allstores = new List<ObservableCollection<Gmarketinfo>>();
                StoreList = new ObservableCollection<Gmarketinfo>();
                Product.Clear();

                SerachTitle = string.Empty;
                CorpChecked = false;
                TelChecked = false;
                SearchStateText = string.Empty;
                TotalSearchCount = "0";
                ChartColumnWidth = "0";
                ChartCheckd = false;

                // Clears the yes answer so it cannot carry over to the next dialog.
                Module_Main.MessageBox = false;
            }
        }

        /// <summary>
        /// Writes every collected row, not just the current page. The file name carries the
        /// timestamp and row count.
        /// </summary>
        private void SaveExc()
        {
            try
            {
                // Reads TempStore, so rows from every page are saved, not only the page on screen.
                if (!(TempStore.Count > 0))
                {
                    Module_Main.ShowMessageBox(null, "저장할 항목이 없습니다.");
                    return;
                }
                string SendData = "[";

                foreach (Gmarketinfo info in TempStore)
                {
                    if (SendData != "[")
                    {
                        SendData += ",";
                    }

                    SendData = SendData + "{\"companyname\":\"" + info.CompanyName.ToString() + "\",\"ceo\":\"" + info.CEO.ToString()
                        + "\",\"cate\":\"" + info.Cate.ToString() + "\",\"url\":\"" + info.URL.ToString()
                        + "\",\"tel\":\"" + info.Tel.ToString() + "\",\"fax\":\"" + info.FAX.ToString()
                        + "\",\"email\":\"" + info.Email.ToString() + "\",\"addr\":\"" + info.Addr.ToString().Replace(',', ' ').Trim()
                        + "\"}";
                }
                SendData += "]";
                // The file name is the bracketed label with a 14-digit timestamp, then the row
                // count followed by "개"; 350 rows end in "350개". The header names the eight
                // columns and ends with a newline.
                Excel(TempStore.ToList(), "[오픈마켓 판매자 수집기_G마켓_" + System.DateTime.Now.ToString("yyyyMMddHHmmss").Replace('.', ' ').Replace(':', ' ') + "] " + TempStore.Count.ToString() + "개", "상호,대표자명,카테고리,URL,전화번호,팩스번호,이메일,주소\n");
            }
            catch (Exception E)
            {
                // Any failure, such as the target file being held open by another program, is
                // written to the console and reported as a save failure.
                Console.WriteLine(E.ToString());
                Module_Main.ShowMessageBox(null, "추출내용을 저장하지 못했습니다. 파일이 열려 있는지 확인 후 다시시도해주세요.");
            }

        }
        /// <summary>
        /// Saves to the desktop with the system default ANSI code page, so Korean text appears in
        /// Excel on Korean Windows. Dots and asterisks are removed from the name before ".csv" is
        /// added.
        /// </summary>
        public void Excel(List<Gmarketinfo> infoList, string filename, string columNames)
        {
            // FileMode.Create overwrites an existing file of the same name. Dots are removed from
            // the whole name, not only from the timestamp part.
            System.IO.FileStream fs = new System.IO.FileStream(
            System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory),
            filename.Replace("*", "").Replace(".", "")) + ".csv", System.IO.FileMode.Create, System.IO.FileAccess.Write);

            // Encoding.Default is the system ANSI code page on .NET Framework, so the same file
            // reads differently on systems with other code pages.
            System.IO.StreamWriter sw = new System.IO.StreamWriter(fs, Encoding.Default);
            // The header is written first, and its column order matches the field order below.
            sw.Write(columNames);

            // Every line ends with a comma before the newline, so each data row has an empty ninth
            // field.
            infoList.ForEach(c =>
            {
                string text = string.Empty;
                text += c.CompanyName.Replace(',', ' ').Trim() + ",";
                text += c.CEO.Replace(',', ' ').Trim() + ",";
                text += c.Cate.Replace(',', ' ').Trim() + ",";
                // URL, phone, fax and email are written as they are, with no comma replacement or
                // trimming.
                text += c.URL + ",";
                text += c.Tel + ",";
                text += c.FAX + ",";
                text += c.Email + ",";
                // Commas in the names, category and address are replaced with spaces because fields
                // are not quoted.
                text += c.Addr.Replace(',', ' ').Trim() + ",";

                text += "\n";
                sw.Write(text);
            });
            // Closing the writer flushes its buffer. Until then the file on disk may be
            // incomplete.
            sw.Close();
            fs.Close();

            // The success message only appears after both streams are closed.
            Module_Main.ShowMessageBox(null, "[G마켓]탭 추출내용이 바탕화면에 저장되었습니다.");
        }

        /// <summary>
        /// Pager layout: indexes 0 and 1 are "◀◀" and "◀", the last two are "▶" and "▶▶", and the
        /// numbered buttons in between show a window of at most five pages. "#eba903" marks the
        /// current page.
        /// </summary>
        private void ChagePage(object p)
        {
            // A null parameter, such as a click outside any button, changes nothing.
            if (p == null) return;

            // Buttons labelled "..." do nothing.
            Page P = p as Page;
            if (P.IDX == "...") return;

            // Paging is refused whenever IsWorking reports true for the Working state.
            if (Module_Main.IsWorking((int)THREAD_STATE.Working))
                return;

            if (P.IDX == "◀◀")
            {
                //이전 1페이지로 간다.
                if (int.Parse(PageList[2].IDX) <= 1 && PageList[2].BackColor == "#eba903")
                {
                    Module_Main.ShowMessageBox("", "첫번째 페이지입니다.");
                }
                else
                {
                    // Clears the old highlights before the list is rebuilt.
                    for (int i = 0; i < PageList.Count(); i++)
                        PageList[i].BackColor = "Transparent";

                    Page p1 = new Page();
                    // The pager is rebuilt from scratch: the left arrows, the numbered window,
                    // then the right arrows.
                    PageList.Clear();
                    p1 = new Page();
                    p1.Visible1 = "Hidden";
                    p1.Visible2 = "Visible";
                    p1.Width = "0";
                    p1.Width1 = "Auto";
                    p1.Height1 = "Auto";
                    p1.Path = "/Resources/Ico_fast_arrow_left.png";
                    p1.IDX = "◀◀";
                    PageList.Add(p1); p1 = new Page();
                    p1.IDX = "◀";
                    p1.Visible1 = "Hidden";
                    p1.Visible2 = "Visible";
                    p1.Width = "0";
                    p1.Width1 = "5";
                    p1.Height1 = "10";
                    p1.Path = "/Resources/pager_left_left.png";
                    PageList.Add(p1);
                    // Rebuilds the window as pages 1 to 5, or fewer when LastPage is smaller, with
                    // page 1 selected.
                    for (int i = 1; i <= LastPage; i++)
                    {
                        p1 = new Page();
                        // For example, LastPage 8 gives buttons 1 to 5 and LastPage 3 gives 1 to
                        // 3. Page 1 is always added and highlighted.
                        if (i == 1) p1.BackColor = "#eba903";
                        else
                        {
                            if (i > 5) break;
                            p1.BackColor = "Trasparent";
                        }
                        p1.IDX = i.ToString();
                        PageList.Add(p1);
                    }
                    p1 = new Page();
                    p1.IDX = "▶";
                    p1.Visible1 = "Hidden";
                    p1.Visible2 = "Visible";
                    p1.Width = "0";
                    p1.Width1 = "5";
                    p1.Height1 = "10";
                    p1.Path = "/Resources/pager_left_lright.png";
                    PageList.Add(p1);
                    p1 = new Page();
                    p1.IDX = "▶▶";
                    p1.Visible1 = "Hidden";
                    p1.Visible2 = "Visible";
                    p1.Width = "0";
                    p1.Width1 = "Auto";
                    p1.Height1 = "Auto";
                    p1.Path = "/Resources/Ico_fast_arrow_right.png";
                    p1.border = "1,1,1,1";
                    PageList.Add(p1);
                    // Page 1 is always bucket 0.
                    StoreList = Allstores[0];
                }


            }
            else if (P.IDX == "▶▶")
            {
                //이후 마지막 페이지로 간다.
                if (int.Parse(PageList[PageList.Count() - 3].IDX) >= LastPage && PageList[PageList.Count() - 3].BackColor == "#eba903")
                {
                    Module_Main.ShowMessageBox("", "마지막 페이지입니다.");
                }
                else
                {
                    // Clears the old highlights before the list is rebuilt.
                    for (int i = 0; i < PageList.Count(); i++)
                        PageList[i].BackColor = "Transparent";
                    Page p1 = new Page();
                    PageList.Clear();
                    p1 = new Page();
                    p1.Visible1 = "Hidden";
                    p1.Visible2 = "Visible";
                    p1.Width = "0";
                    p1.Width1 = "Auto";
                    p1.Height1 = "Auto";
                    p1.Path = "/Resources/Ico_fast_arrow_left.png";
                    p1.IDX = "◀◀";
                    PageList.Add(p1); p1 = new Page();
                    p1.IDX = "◀";
                    p1.Visible1 = "Hidden";
                    p1.Visible2 = "Visible";
                    p1.Width = "0";
                    p1.Width1 = "5";
                    p1.Height1 = "10";
                    p1.Path = "/Resources/pager_left_left.png";
                    PageList.Add(p1);
                    // Rebuilds the window as the last five pages ending at LastPage; page numbers
                    // below 1 are skipped when there are fewer than five pages.
                    for (int i = LastPage - 4; i <= LastPage; i++)
                    {
                        p1 = new Page();
                        // For example, LastPage 8 gives 4 to 8 with 8 highlighted. LastPage 3
                        // gives 1 to 3, because -1 and 0 are skipped.
                        if (i == LastPage) p1.BackColor = "#eba903";
                        else
                        {
                            if (i < 1) continue;
                            p1.BackColor = "Trasparent";
                        }
                        p1.IDX = i.ToString();
                        PageList.Add(p1);
                    }

                    p1 = new Page();
                    p1.IDX = "▶";
                    p1.Visible1 = "Hidden";
                    p1.Visible2 = "Visible";
                    p1.Width = "0";
                    p1.Width1 = "5";
                    p1.Height1 = "10";
                    p1.Path = "/Resources/pager_left_lright.png";
                    PageList.Add(p1);
                    p1 = new Page();
                    p1.IDX = "▶▶";
                    p1.Visible1 = "Hidden";
                    p1.Visible2 = "Visible";
                    p1.Width = "0";
                    p1.Width1 = "Auto";
                    p1.Height1 = "Auto";
                    p1.Path = "/Resources/Ico_fast_arrow_right.png";
                    p1.border = "1,1,1,1";
                    PageList.Add(p1);
                    // Page LastPage is bucket LastPage - 1.
                    StoreList = Allstores[LastPage - 1];
                }


            }
            else if (P.IDX == "◀")
            {
                //이전 페이지로 간다.
                if (int.Parse(PageList[2].IDX) <= 1 && PageList[2].BackColor == "#eba903")
                {
                    Module_Main.ShowMessageBox("", "첫번째 페이지입니다.");
                }
                else if (PageList[2].BackColor != "#eba903")
                {
                    int Check = 0;
                    // The loop walks from the last numbered button down to index 3. For example,
                    // with pages 1–5 and "3" highlighted, "3" is cleared and "2" is selected,
                    // showing bucket 1.
                    for (int i = PageList.Count() - 3; i >= 3; i--)
                    {
                        if (PageList[i].BackColor == "#eba903")
                        {
                            PageList[i].BackColor = "Transparent";
                            Check = 1;
                        }
                        else
                        {
                            if (Check == 1)
                            {
                                Check = 2;
                                PageList[i].BackColor = "#eba903";
                                StoreList = Allstores[int.Parse(PageList[i].IDX) - 1];
                            }
                            else
                            {
                                PageList[i].BackColor = "Transparent";
                            }
                        }
                    }
                    // If "2" at index 3 was the highlighted button, the loop ends with Check still
                    // 1, so the first button is selected here.
                    if (!Check.Equals(2))
                    {
                        PageList[2].BackColor = "#eba903";
                        StoreList = Allstores[int.Parse(PageList[2].IDX) - 1];
                    }
                }
                else
                {
                    // The highlight is on the first button but that button is not page 1. For
                    // example, pages 3–7 with "3" highlighted become 2–6 with "2" highlighted.
                    for (int i = 0; i < PageList.Count(); i++)
                        PageList[i].BackColor = "Transparent";


                    // Otherwise the window slides back by one: the last numbered button is removed
                    // and the page before the first is inserted at index 2 and selected.
                    PageList.RemoveAt(PageList.Count() - 3);
                    Page p1 = new Page();
                    p1.IDX = (int.Parse(PageList[2].IDX) - 1).ToString();
                    p1.BackColor = "#eba903";
                    PageList.Insert(2, p1);
                    StoreList = Allstores[int.Parse(p1.IDX) - 1];
                }


            }
            else if (P.IDX == "▶")
            {
                //다음 페이지로 간다.
                if (int.Parse(PageList[PageList.Count() - 3].IDX) >= LastPage && PageList[PageList.Count() - 3].BackColor == "#eba903")
                {
                    Module_Main.ShowMessageBox("", "마지막 페이지입니다.");
                }
                else if (PageList[PageList.Count() - 3].BackColor != "#eba903")
                {
                    int Check = 0;
                    // The loop walks from the first numbered button to the one before the last. If
                    // the highlight is on that one, the loop ends with Check still 1.
                    for (int i = 2; i <= PageList.Count() - 4; i++)
                    {
                        if (PageList[i].BackColor == "#eba903")
                        {
                            PageList[i].BackColor = "Transparent";
                            Check = 1;
                        }
                        else
                        {
                            if (Check == 1)
                            {
                                Check = 2;
                                PageList[i].BackColor = "#eba903";
                                StoreList = Allstores[int.Parse(PageList[i].IDX) - 1];
                            }
                            else
                            {
                                PageList[i].BackColor = "Transparent";
                            }
                        }
                    }
                    if (!Check.Equals(2))
                    {
                        // Selects the last numbered button when the loop found no button after the
                        // highlight.
                        PageList[PageList.Count() - 3].BackColor = "#eba903";
                        StoreList = Allstores[int.Parse(PageList[PageList.Count() - 3].IDX) - 1];
                    }
                }
                else
                {
                    // The highlight is on the last button. For example, pages 1–5 with "5"
                    // highlighted and LastPage 7 become 2–6 with "6" highlighted.
                    for (int i = 0; i < PageList.Count(); i++)
                        PageList[i].BackColor = "Transparent";


                    // Sliding forward: the first numbered button is removed and the page after the
                    // last is appended before the arrows and selected.
                    PageList.RemoveAt(2);
                    Page p1 = new Page();
                    p1.IDX = (int.Parse(PageList[PageList.Count() - 3].IDX) + 1).ToString();
                    p1.BackColor = "#eba903";
                    PageList.Insert(PageList.Count() - 2, p1);
                    StoreList = Allstores[int.Parse(p1.IDX) - 1];
                }

            }
            else
            {
                // A numbered button clears all highlights first.
                for (int i = 0; i < PageList.Count(); i++)
                    PageList[i].BackColor = "Transparent";

                // P is the Page bound to the clicked button, so setting its colour highlights that
                // button in the pager.
                P.BackColor = "#eba903";
                // A number button selects its own bucket; page n shows Allstores[n - 1].
                StoreList = Allstores[int.Parse(P.IDX) - 1];
            }

        }

        /// <summary>
        /// Static, so all collected rows are shared by every instance of this view model; saving
        /// and counting read from here.
        /// </summary>
        public static List<Gmarketinfo> TempStore { get; set; } = new List<Gmarketinfo>();
    }
}
