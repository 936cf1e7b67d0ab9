/*
 * Drives a WPF tab that asks a collector server for seller records of one market class, filters
 * them, shows them in 50-row pages and exports them to a CSV file on the desktop. The start
 * command runs Search on a background thread. Search pages through the server's results, turns
 * each record into an NShopinfo and, on the UI thread, appends it to the flat TempStore list and
 * to the per-page collections in Allstores while growing a pager of up to five numbered buttons.
 * ChagePage later moves through those same collections by swapping StoreList, and ChartOpenClose
 * counts rows by category and by region into two bar charts. The date setters call DateSelected,
 * which may reassign the dates through the same setters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;
using HtmlAgilityPack;
using 오픈마켓판매자수집기.Model;
using System.Windows;
using System.Collections.ObjectModel;
using 오픈마켓판매자수집기.Helper;
using 오픈마켓판매자수집기.Modules;
using System.Windows.Media;
using LiveCharts;
using System.ComponentModel;
using LiveCharts.Defaults;
using System.Windows.Input;

namespace 오픈마켓판매자수집기.ViewModel
{
    public class NShopViewModel : ObservableObject, IPageViewModel
    {
        /// <summary>
        /// Fixed identifier returned for IPageViewModel.
        /// </summary>
        public string Name => "NShopViewModel";

        MainWindowModel _mainWindowModel;
        Thread[] Search_Thr;
        Thread Back_thr;
        Thread GETProxy_Thr;
        Thread save_thr;

        /// <summary>
        /// Rows added in the current search. _cnt / 50 is the zero-based page a new row lands on,
        /// so rows 0 to 49 go to page 1 and row 50 opens page 2.
        /// </summary>
        int _cnt = 0;
        int SP = -1;
        int EP = -1;
        int RCnt = -1;
        double StarC = -1;
        public static Queue<string> Proxy_List = new Queue<string>();

        /// <summary>
        /// Every row of the current search in arrival order, whatever its page. It is static, so
        /// all instances share it, and SaveExc and the running counts read from it.
        /// </summary>
        public static List<NShopinfo> TempStore { get; set; } = new List<NShopinfo>();

        private ObservableCollection<NShopinfo> _StoreList;
        private ObservableCollection<Comboboxinfo> _ComboboxList;
        private ObservableCollection<Page> _PageList;

        Dictionary<string, int> Product;
        /// <summary>
        /// Highest page number Search created after page 1. It stays -1 while all rows fit on page
        /// 1, and ChagePage uses it as the end of the page range.
        /// </summary>
        int LastPage;
        string Work_Delay;

        /// <summary>
        /// One collection per 50-row page, where index i holds page i + 1. StoreList is pointed at
        /// one of these to show a page.
        /// </summary>
        public List<ObservableCollection<NShopinfo>> Allstores;
        public NShopViewModel(MainWindowModel mainWindowModel)
        {
            Search_Thr = new Thread[6];

            _mainWindowModel = mainWindowModel;
            _StoreList = new ObservableCollection<NShopinfo>();
            _ComboboxList = new ObservableCollection<Comboboxinfo>();
            _PageList = new ObservableCollection<Page>();
            Allstores = new List<ObservableCollection<NShopinfo>>();
            ChartCheckd = false;
            ChartColumnWidth = "0";

            _ComboboxIndex = 0;
            
            // The backing fields are assigned directly, so DateSelected does not run while the
            // other date is still unset. Both dates start two days before now.
            DateTime _date = DateTime.Now;
            _date = _date.AddDays(-2);
            _SDate = _date.ToString("yyyy-MM-dd");
            _date = DateTime.Now;
            _date = _date.AddDays(-2);
            _EDate = _date.ToString("yyyy-MM-dd");

            // Initial column widths, kept as strings for binding. SizeChange replaces them from
            // the window width.
            _NameWidth = "63";
            _CateWidth = "60";
            _CorpWidth = "35";
            _URLWidth = "85";
            _ItemNumWidth = "50";
            _RankWidth = "67";

            // -1 means no row is selected in the grid.
            _SelIndex = -1;

            _CompyNameWidth = "70";
            _CEOWidth = "60";
            _TelWidth = "80";
            _AddrWidth = "70";
            _EmailWidth = "50";
            _WorkNumWidth = "70";
            _WebNumWidth = "100";
            _DateWidth = "60";

            _SearchStateText = string.Empty;
            _SearchCount = "0";
            _TotalSearchCount = "0";

            _SPage = "1";
            _EPage = "1";
            _ReCnt = "50";
            // Arrow labels beside the review-count and star inputs; UpDown flips them.
            _ReCntUD = "▲";
            _StarUD = "▲";
            Product = new Dictionary<string, int>();
            LastPage = -1;
            Work_Delay = "";

            _SeriesCollection = new SeriesCollection();
            _SeriesCollection2 = new SeriesCollection();

            // Loads the category choices off the UI thread so the window can open before the
            // server answers.
            Back_thr = new Thread(delegate ()
            {
                #region thr

                try
                {
                    // The request asks for the category rows of the market class. Each row's
                    // non-empty od_cate becomes one choice.
                    var res = WebControllor.ServerSender("http://collector-server.example/lib/control.siso", string.Format("&dbControl={0}&keyword={1}&word={2}", "setMallDataCateListCnt", "od_class", "N샵"));
                    List<string> Sort_STR = new List<string>();
                    foreach (var item in res["data"])
                    {
                        if (!item["od_cate"].ToString().Equals(string.Empty))
                        {
                            Sort_STR.Add(item["od_cate"].ToString());
                        }
                    }

                    // List.Sort with no comparer orders the names by the current culture's string
                    // comparison.
                    Sort_STR.Sort();
                    // ComboboxList is bound to the view, so it is filled through the window's
                    // dispatcher. The first entry lands at index 0, which matches the
                    // ComboboxIndex default, and Search treats it as no category filter.
                    Module_Main._MainWindow.Dispatcher.Invoke(() =>
                    {
                        Comboboxinfo cbinfo = new Comboboxinfo();
                        cbinfo.item = "전체";
                        ComboboxList.Add(cbinfo);

                        foreach (var cate in Sort_STR)
                        {
                            Comboboxinfo cbinfo1 = new Comboboxinfo();
                            cbinfo1.item = cate;
                            ComboboxList.Add(cbinfo1);
                        }
                    });
                }
                catch (Exception)
                {
                    // Any failure, such as a null response or a missing data field, ends here with
                    // the combobox left empty. Search then reaches its general error message when
                    // it reads the selected entry.
                    Module_Main.ShowMessageBox(cont: "카테고리를 불러오는데 실패하였습니다.");
                }

                #endregion
            });
            // A background thread does not keep the process alive when the window closes.
            Back_thr.IsBackground = true;
            Back_thr.Start();
        }

        /// <summary>
        /// The rows the grid shows. Page changes replace the collection rather than clear it, so
        /// this setter's notification is what refreshes the view.
        /// </summary>
        public ObservableCollection<NShopinfo> StoreList
        {
            get { return _StoreList; }
            set { _StoreList = value; OnPropertyChanged("StoreList"); }
        }

        public ObservableCollection<Comboboxinfo> ComboboxList
        {
            get { return _ComboboxList; }
            set { _ComboboxList = value; OnPropertyChanged("ComboboxList"); }
        }

        /// <summary>
        /// Pager buttons in a fixed layout: ◀◀ and ◀ at indexes 0 and 1, numbered buttons from
        /// index 2 to Count-3, then ▶ and ▶▶. Search and ChagePage both index by these positions.
        /// </summary>
        public ObservableCollection<Page> PageList
        {
            get { return _PageList; }
            set { _PageList = value; OnPropertyChanged("PageList"); }
        }

        #region Methods
        /// <summary>
        /// Starting a new search clears the current results, so the user is asked first when rows
        /// exist. IsWorking blocks a second run while one is active.
        /// </summary>
        void NshopExe()
        {
            if(StoreList.Count > 0)
            {
                Module_Main.ShowMessageBoxYesNo(cont: "기존 데이터가 초기화 됩니다.\r초기화 하시겠습니까?");
                if (Module_Main.MessageBox)
                {
                    // The yes answer is cleared as soon as it is consumed, as init also does.
                    Module_Main.MessageBox = false;
                    if (Module_Main.IsWorking((int)THREAD_STATE.Working)) return;
                    // Search runs on Module_Main.Tab2_thr, the thread that NshopExeStop and init
                    // abort. The argument 2 selects the only query Search builds.
                    Module_Main.Tab2_thr = new Thread(delegate () { Search(2); });
                    Module_Main.Tab2_thr.IsBackground = true;
                    Module_Main.Tab2_thr.Start();
                }
            }
            else
            {
                if (Module_Main.IsWorking((int)THREAD_STATE.Working)) return;
                Module_Main.Tab2_thr = new Thread(delegate () { Search(2); });
                Module_Main.Tab2_thr.IsBackground = true;
                Module_Main.Tab2_thr.Start();
            }
        }

        /// <summary>
        /// Acts only while a search thread is alive and the user confirms. Search swallows
        /// ThreadAbortException without touching the UI state, so StartCheck and the status text
        /// are reset here after Join has waited for the thread to end.
        /// </summary>
        void NshopExeStop()
        {
            if(Module_Main.Tab2_thr != null && Module_Main.Tab2_thr.IsAlive)
            {
                Module_Main.ShowMessageBoxYesNo(cont: "[N샵]탭 추출중지 하겠습니까?");
                if (!Module_Main.MessageBox) return;
                Module_Main.Tab2_thr.Abort();
                Module_Main.Tab2_thr.Join();
                StartCheck = false;
                SearchStateText = "※ 추출중지";
            }
        }

        #endregion

        #region 차트
        /// <summary>
        /// Category bar chart, rebuilt by ChartOpenClose.
        /// </summary>
        private SeriesCollection _SeriesCollection;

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
        /// Region bar chart, built from the first word of each address.
        /// </summary>
        private SeriesCollection _SeriesCollection2;

        public LiveCharts.SeriesCollection SeriesCollection2
        {
            get { return _SeriesCollection2; }
            set
            {
                _SeriesCollection2 = value;
                RaisePropertyChanged("SeriesCollection2");
            }
        }

        /// <summary>
        /// Width of the chart column as text. "0" hides the column and ChartOpenClose sets "332" to
        /// show it.
        /// </summary>
        private string _ChartColumnWidth;
        public string ChartColumnWidth
        {
            get { return _ChartColumnWidth; }
            set { _ChartColumnWidth = value; OnPropertyChanged("ChartColumnWidth"); }
        }

        /// <summary>
        /// Bound toggle that ChartOpenClose reads to decide whether to build the charts or hide
        /// them.
        /// </summary>
        private bool _ChartCheckd;
        public bool ChartCheckd
        {
            get { return _ChartCheckd; }
            set { _ChartCheckd = value; OnPropertyChanged("ChartCheckd"); }
        }
        #endregion

        #region 연락처 / 주식회사 Checkbox

        /// <summary>
        /// When set, Search keeps only rows whose phone begins with 010, 011 or 017.
        /// </summary>
        private bool _TelChecked;
        public bool TelChecked
        {
            get { return _TelChecked; }
            set { _TelChecked = value; OnPropertyChanged("TelChecked"); }
        }

        /// <summary>
        /// When set, Search keeps only rows whose od_mall company name contains one of the
        /// incorporated-company markers it tests for.
        /// </summary>
        private bool _CorpChecked;
        public bool CorpChecked
        {
            get { return _CorpChecked; }
            set { _CorpChecked = value; OnPropertyChanged("CorpChecked"); }
        }

        #endregion

        #region 검색어

        /// <summary>
        /// Free-text filter that Search URL-encodes into word3, paired with the od_mall key.
        /// </summary>
        private string _SerachTitle;
        public string SerachTitle
        {
            get { return _SerachTitle; }
            set { _SerachTitle = value; OnPropertyChanged("SerachTitle"); }
        }

        #endregion

        #region Combobox

        /// <summary>
        /// Index into ComboboxList. 0 is the 'all' entry, which Search turns into an empty
        /// category.
        /// </summary>
        private int _ComboboxIndex;
        public int ComboboxIndex
        {
            get { return _ComboboxIndex; }
            set { _ComboboxIndex = value; OnPropertyChanged("ComboboxIndex");}
        }

        #endregion

        #region 기간

        private string _SDate;

        public string SDate
        {
            get { return _SDate; }
            set
            {
                _SDate = value;
                // The value is stored before DateSelected runs, so the check reads the new date. A
                // corrected value may be assigned back through this setter before this
                // notification fires.
                DateSelected(SDate, "1");
                OnPropertyChanged("SDate");
            }
        }

        private string _EDate;

        public string EDate
        {
            get { return _EDate; }
            set
            {
                _EDate = value;
                DateSelected(EDate, "2");
                OnPropertyChanged("EDate");
            }
        }

        /// <summary>
        /// Cleared whenever a search ends, fails, finds nothing or is stopped.
        /// </summary>
        private bool _StartCheck;
        public bool StartCheck
        {
            get { return _StartCheck; }
            set { _StartCheck = value; OnPropertyChanged("StartCheck"); }
        }
        #endregion

        #region width
        /// <summary>
        /// Column widths for the result grid, bound as strings and recomputed by SizeChange.
        /// </summary>
        private string _NameWidth;

        public string NameWidth
        {
            get { return _NameWidth; }
            set { _NameWidth = value; OnPropertyChanged("NameWidth"); }
        }

        private string _CateWidth;

        public string CateWidth
        {
            get { return _CateWidth; }
            set { _CateWidth = value; OnPropertyChanged("CateWidth"); }
        }

        private string _CorpWidth;

        public string CorpWidth
        {
            get { return _CorpWidth; }
            set { _CorpWidth = value; OnPropertyChanged("CorpWidth"); }
        }

        private string _URLWidth;

        public string URLWidth
        {
            get { return _URLWidth; }
            set { _URLWidth = value; OnPropertyChanged("URLWidth"); }
        }

        private string _ItemNumWidth;

        public string ItemNumWidth
        {
            get { return _ItemNumWidth; }
            set { _ItemNumWidth = value; OnPropertyChanged("ItemNumWidth"); }
        }

        private string _RankWidth;

        public string RankWidth
        {
            get { return _RankWidth; }
            set { _RankWidth = value; OnPropertyChanged("RankWidth"); }
        }

        /// <summary>
        /// Selected row in StoreList. Search moves it to the last row after each add so the grid
        /// follows new rows.
        /// </summary>
        private int _SelIndex;

        public int SelIndex
        {
            get { return _SelIndex; }
            set { _SelIndex = value; OnPropertyChanged("SelIndex"); }
        }

        private string _CompyNameWidth;

        public string CompyNameWidth
        {
            get { return _CompyNameWidth; }
            set { _CompyNameWidth = value; OnPropertyChanged("CompyNameWidth"); }
        }

        private string _CEOWidth;

        public string CEOWidth
        {
            get { return _CEOWidth; }
            set { _CEOWidth = value; OnPropertyChanged("CEOWidth"); }
        }

        private string _TelWidth;

        public string TelWidth
        {
            get { return _TelWidth; }
            set { _TelWidth = value; OnPropertyChanged("TelWidth"); }
        }

        private string _AddrWidth;

        public string AddrWidth
        {
            get { return _AddrWidth; }
            set { _AddrWidth = value; OnPropertyChanged("AddrWidth"); }
        }

        private string _EmailWidth;

        public string EmailWidth
        {
            get { return _EmailWidth; }
            set { _EmailWidth = value; OnPropertyChanged("EmailWidth"); }
        }

        private string _WorkNumWidth;

        public string WorkNumWidth
        {
            get { return _WorkNumWidth; }
            set { _WorkNumWidth = value; OnPropertyChanged("WorkNumWidth"); }
        }

        private string _WebNumWidth;

        public string WebNumWidth
        {
            get { return _WebNumWidth; }
            set { _WebNumWidth = value; OnPropertyChanged("WebNumWidth"); }
        }

        private string _DateWidth;

        public string DateWidth
        {
            get { return _DateWidth; }
            set { _DateWidth = value; OnPropertyChanged("DateWidth"); }
        }
        #endregion

        #region Count
        /// <summary>
        /// Status label. Search sets the running text when it starts and the finished text at the
        /// end, and empties it on errors or on no results. NshopExeStop sets the stopped text.
        /// </summary>
        private string _SearchStateText;

        public string SearchStateText
        {
            get { return _SearchStateText; }
            set { _SearchStateText = value; OnPropertyChanged("SearchStateText"); }
        }


        /// <summary>
        /// Rows collected so far, as plain digits. TotalSearchCount holds the same number with
        /// thousands separators, so 1234 shows as "1,234".
        /// </summary>
        private string _SearchCount;

        public string SearchCount
        {
            get { return _SearchCount; }
            set { _SearchCount = value; OnPropertyChanged("SearchCount"); }
        }


        private string _TotalSearchCount;

        public string TotalSearchCount
        {
            get { return _TotalSearchCount; }
            set { _TotalSearchCount = value; OnPropertyChanged("TotalSearchCount"); }
        }
        #endregion

        #region Page
        private string _SPage;

        public string SPage
        {
            get { return _SPage; }
            set { _SPage = value; RaisePropertyChanged("SPage"); }
        }

        private string _EPage;

        public string EPage
        {
            get { return _EPage; }
            set { _EPage = value; RaisePropertyChanged("EPage"); }
        }

        private string _ReCnt;

        public string ReCnt
        {
            get { return _ReCnt; }
            set { _ReCnt = value; RaisePropertyChanged("ReCnt"); }
        }

        private string _ReCntUD;

        public string ReCntUD
        {
            get { return _ReCntUD; }
            set { _ReCntUD = value; RaisePropertyChanged("ReCntUD"); }
        }

        private string _StarUD;

        public string StarUD
        {
            get { return _StarUD; }
            set { _StarUD = value; RaisePropertyChanged("StarUD"); }
        }

        /// <summary>
        /// Flips one arrow between ▲ and ▼. "R" toggles ReCntUD, "S" toggles StarUD, and any other
        /// value changes nothing.
        /// </summary>
        void UpDown(string Type)
        {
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
        #endregion

        #region ICommand
        private ICommand _ChartMapCommand;
        private ICommand _StartCommand;
        private ICommand _StopCommand;
        private ICommand _ResetCommand;
        private ICommand _SaveExcCommand;
        private ICommand _ChangeCommand;
        private ICommand _GotolinkCommand;

        public ICommand ChartMapCommand
        {
            get
            {
                // Each command is created on first access and reused afterwards, so the view
                // always binds to the same instance.
                if (_ChartMapCommand == null)
                {
                    _ChartMapCommand = new RelayCommand(param => ChartOpenClose());
                }

                return _ChartMapCommand;
            }
        }

        public ICommand StartCommand
        {
            get
            {
                if (_StartCommand == null)
                {
                    _StartCommand = new RelayCommand(param => NshopExe());
                }

                return _StartCommand;
            }
        }

        public ICommand StopCommand
        {
            get
            {
                if (_StopCommand == null)
                {
                    _StopCommand = new RelayCommand(param => NshopExeStop());
                }

                return _StopCommand;
            }
        }

        public ICommand ResetCommand
        {
            get
            {
                if (_ResetCommand == null)
                {
                    // Passes the search thread and the current StoreList. init aborts the thread
                    // and clears that list.
                    _ResetCommand = new RelayCommand(param => init(Module_Main.Tab2_thr, StoreList));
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
                    _SaveExcCommand = new RelayCommand(param => SaveExc());
                }

                return _SaveExcCommand;
            }
        }

        public ICommand ChangeCommand
        {
            get
            {
                if (_ChangeCommand == null)
                {
                    // The command parameter is the clicked pager Page.
                    _ChangeCommand = new RelayCommand(p => ChagePage(p));
                }

                return _ChangeCommand;
            }
        }


        public ICommand GotolinkCommand
        {
            get
            {
                if (_GotolinkCommand == null)
                {
                    // The parameter is the grid row whose URL is opened.
                    _GotolinkCommand = new RelayCommand(param => Golink(param));
                }

                return _GotolinkCommand;
            }
        }
        #endregion

        #region method
        /// <summary>
        /// Gives the table 82% of the window width and splits that among 14 columns whose shares
        /// add up to 98%. A 1000-wide window gives a grid of 820, so NameWidth is 65.6 and
        /// WebNumWidth is 90.2.
        /// </summary>
        public void SizeChange()
        {
            double width = Module_Main._MainWindow.ActualWidth;
            double Grid_width = 0.82 * width;

            NameWidth                 = ((Grid_width * 0.08)).ToString();
            CateWidth                 = ((Grid_width * 0.06)).ToString();
            CorpWidth                 = ((Grid_width * 0.04)).ToString();
            URLWidth                  = ((Grid_width * 0.09)).ToString();
            ItemNumWidth              = ((Grid_width * 0.05)).ToString();
            RankWidth                 = ((Grid_width * 0.07)).ToString();
            CompyNameWidth            = ((Grid_width * 0.07)).ToString();
            CEOWidth                  = ((Grid_width * 0.06)).ToString();
            TelWidth                  = ((Grid_width * 0.08)).ToString();
            AddrWidth                 = ((Grid_width * 0.07)).ToString();
            EmailWidth                = ((Grid_width * 0.05)).ToString();
            WorkNumWidth              = ((Grid_width * 0.09)).ToString();
            WebNumWidth               = ((Grid_width * 0.11)).ToString();
            DateWidth                 = ((Grid_width * 0.06)).ToString();
        }

        /// <summary>
        /// Runs on the background search thread. It resets the run state, rebuilds the pager, asks
        /// the server for the total and the page count, then requests pages 1 to TotalPage in order
        /// and appends each kept record. UI-bound collections change only inside Dispatcher.Invoke,
        /// which blocks until the UI thread has run the change.
        /// </summary>
        void Search(int idx = 2)
        {
            SP = -1;
            EP = -1;
            RCnt = -1;
            StarC = -1;

            _cnt = 0;
            LastPage = -1;
            #region Search
            try
            {

                // All collections are replaced on the UI thread before any request, so rows from
                // an earlier run never mix with the new ones.
                Module_Main._MainWindow.Dispatcher.Invoke(() =>
                {
                    StoreList.Clear();
                    TempStore.Clear();
                    PageList = new ObservableCollection<Page>();
                    Allstores = new List<ObservableCollection<NShopinfo>>();
                    StoreList = new ObservableCollection<NShopinfo>();

                    Product.Clear();

                    ChartColumnWidth = "0";

                    // The pager starts with only the four arrow buttons. Numbered buttons are
                    // later inserted at Count-2, between ◀ and ▶.
                    Page page = new Page();
                    page.Visible1 = "Hidden";
                    page.Visible2 = "Visible";
                    page.Width = "0";
                    page.Width1 = "Auto";
                    page.Height1 = "Auto";
                    page.Path = "/Resources/Ico_fast_arrow_left.png";
                    page.IDX = "◀◀";
                    PageList.Add(page);
                    page = new Page();
                    page.IDX = "◀";
                    page.Visible1 = "Hidden";
                    page.Visible2 = "Visible";
                    page.Width = "0";
                    page.Width1 = "5";
                    page.Height1 = "10";
                    page.Path = "/Resources/pager_left_left.png";
                    PageList.Add(page);
                    page = new Page();
                    page.IDX = "▶";
                    page.Visible1 = "Hidden";
                    page.Visible2 = "Visible";
                    page.Width = "0";
                    page.Width1 = "5";
                    page.Height1 = "10";
                    page.Path = "/Resources/pager_left_lright.png";
                    PageList.Add(page);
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
                });

                // _cnt was just reset to 0, so this block always runs. It adds button "1" at index
                // 2, highlighted, and the empty page-1 collection at Allstores[0].
                if (_cnt == 0)
                {
                    Module_Main._MainWindow.Dispatcher.Invoke(() =>
                    {
                        if (!PageList.Any(x => x.IDX == "1"))
                        {
                            Page page = new Page();
                            page.BackColor = "#eba903";
                            page.IDX = ((_cnt / 50) + 1) + "";
                            Allstores.Add(new ObservableCollection<NShopinfo>());
                            PageList.Insert(PageList.Count - 2, page);
                        }
                    });
                }

                JObject res = null;

                int TotalCnt = 0;
                int chk_cnt = 0;
                int TotalPage = 0;
                int now_cnt = 0;

                // The search inputs are read once here and the dates once in the query below, so
                // edits made while the search runs do not change the requests.
                string SearchTitle = SerachTitle;
                string Send_Str = string.Empty;
                string Category = ComboboxList[ComboboxIndex].item;
                SearchStateText = "※ 추출중";
                TotalSearchCount = "0";

                // The 'all' entry means no category, so an empty word2 is sent.
                if (Category.Equals("전체")) { Category = string.Empty; }

                // Only idx 2 builds a request. For any other idx, res stays null and the
                // server-failure message below is shown.
                if (idx == 2)
                {
                    // The query string is kept in Send_Str so that each page request below
                    // reuses it with an added pagenum.
                    res = WebControllor.ServerSender("http://collector-server.example/lib/control.siso", Send_Str = string.Format("&dbControl={0}&keyword={1}&word={2}&keyword2={3}&word2={4}&keyword3={5}&word3={6}&SDATE={7}&EDATE={8}", "setMallDataListCnt", "od_class", "N샵", "od_cate", Category, "od_mall", System.Web.HttpUtility.UrlEncode(SearchTitle), DateTime.Parse(this.SDate).ToString("yyyy-MM-dd"), DateTime.Parse(this.EDate).ToString("yyyy-MM-dd")));
                }

                if (res != null)
                {
                    // The ShopUrl state takes the page count from totalpage and has no row total.
                    // Other states need result Y and a total of at least 1, and take the page
                    // count from maxpageno.
                    if (idx == (int)THREAD_STATE.ShopUrl)
                    {
                        if (res["result"].ToString().Equals("Y"))
                        {
                            TotalPage = int.Parse(res["totalpage"].ToString());
                        }
                        else { Module_Main.ShowMessageBox(cont: "검색결과가 없습니다."); SearchStateText = string.Empty; StartCheck = false; return; }
                    }
                    else
                    {
                        if (res["result"].ToString().Equals("Y")) {
                            TotalCnt = int.Parse(res["total"].ToString());
                            TotalPage = int.Parse(res["maxpageno"].ToString());
                        }

                        // A result other than Y leaves TotalCnt at 0, so it is reported the same
                        // way as an empty result.
                        if (TotalCnt < 1) { Module_Main.ShowMessageBox(cont: "검색결과가 없습니다."); SearchStateText = string.Empty; StartCheck = false; return; }
                    }

                    // Pages are requested one after another with the same query plus pagenum. If a
                    // page's data field is missing or is not an array, Selllist is null, the
                    // foreach throws, and the run ends in the general error handler.
                    for (int f = 1; f <= TotalPage; ++f)
                    {
                        res = WebControllor.ServerSender("http://collector-server.example/lib/control.siso", Send_Str + "&pagenum=" + f);

                        JArray Selllist = res["data"] as JArray;
                        foreach (JToken token in Selllist)
                        {
                            chk_cnt++;

                            if (idx == 2)
                            {
                                // The first three characters must be 010, 011 or 017.
                                // "010-1234-5678" passes and "02-123-4567" is skipped. A value
                                // shorter than three characters throws in Substring, and the catch
                                // skips that row.
                                if (TelChecked)
                                {
                                    try
                                    {
                                        if (!token["od_tel"].ToString().Substring(0, 3).Contains("010") && !token["od_tel"].ToString().Substring(0, 3).Contains("011") && !token["od_tel"].ToString().Substring(0, 3).Contains("017")) { continue; }
                                    }
                                    catch { continue; }
                                }

                                // With CorpChecked set, a row whose od_mall has none of the
                                // markers is dropped without being counted. The row building
                                // inside is identical to the unfiltered branch below.
                                if (CorpChecked)
                                {
                                    if (token["od_mall"].ToString().Contains("(주)") || token["od_mall"].ToString().Contains("(주") || token["od_mall"].ToString().Contains("주)") || token["od_mall"].ToString().Contains("주식회사") || token["od_mall"].ToString().Contains("㈜"))
                                    {
                                        now_cnt++;
                                        NShopinfo store = new NShopinfo();
                                        // StrToHighpon turns blank values into "-", so each text
                                        // field shown or exported has some content.
                                        store.Name = StrToHighpon(token["od_mall_name"].ToString());
                                        store.Cate = StrToHighpon(token["od_cate"].ToString());
                                        store.Corp = StrToHighpon(token["od_com_is"].ToString());
                                        store.URL = StrToHighpon(token["od_url"].ToString());
                                        // Item counts that parse as an int get thousands
                                        // separators, so "12345" becomes "12,345". Anything else
                                        // falls back to the raw text; an empty value becomes "-".
                                        try { store.ItemNum = StrToHighpon(string.Format("{0:n0}", int.Parse(token["od_cnt"].ToString()))); } catch { store.ItemNum = StrToHighpon(token["od_cnt"].ToString()); }
                                        // Known level codes, compared after trimming, get display
                                        // labels. Any other code is shown as received, or as "-"
                                        // when blank.
                                        if (token["od_mall_level"].ToString().Trim().Equals("SEED")) store.Rank = "일반";
                                        else if (token["od_mall_level"].ToString().Trim().Equals("POWER")) store.Rank = "파워";
                                        else if (token["od_mall_level"].ToString().Trim().Equals("BPOWER")) store.Rank = "빅파워";
                                        else if (token["od_mall_level"].ToString().Trim().Equals("PREMINUM")) store.Rank = "프리미엄";
                                        else if (token["od_mall_level"].ToString().Trim().Equals("PLATINUM")) store.Rank = "플래티넘";
                                        else store.Rank = StrToHighpon(token["od_mall_level"].ToString());
                                        store.CompanyName = StrToHighpon(token["od_mall"].ToString());
                                        store.CEO = StrToHighpon(token["od_ceo_name"].ToString());
                                        // The phone text is cleaned first: the mail label, commas
                                        // and dots are removed. check_num then adds dashes by
                                        // length.
                                        store.Tel = StrToHighpon(check_num(token["od_tel"].ToString().Replace("메일", "").Replace(",", "").Replace(".", "").Trim()));
                                        store.Addr = StrToHighpon(token["od_addr"].ToString());
                                        store.Email = StrToHighpon(token["od_email"].ToString());
                                        // The "(우" text is removed from the business number before
                                        // display.
                                        store.WorkNum = StrToHighpon(token["od_ein"].ToString().Replace("(우", "").Trim());
                                        store.WebNum = StrToHighpon(token["od_tong_number"].ToString());
                                        // The first piece of od_regdate, split on a space, is
                                        // parsed and reformatted as yy-MM-dd. A value that cannot
                                        // be parsed throws and ends the whole run in the general
                                        // error handler.
                                        DateTime date = Convert.ToDateTime(StringHelper.strSplit(token["od_regdate"].ToString(), " ")[0]);
                                        store.Date = date.ToString("yy-MM-dd");

                                        // Computed before the add below, so TempStore.Count + 1
                                        // already includes this row.
                                        SearchCount = (TempStore.Count + 1).ToString();
                                        TotalSearchCount = string.Format("{0:#,0}", int.Parse(SearchCount));

                                        Module_Main._MainWindow.Dispatcher.Invoke(() =>
                                        {
                                            TempStore.Add(store);
                                            // StoreList is a separate collection from Allstores[0]
                                            // until the page changes, so page-1 rows are added to
                                            // it directly as well.
                                            if (_cnt / 50 == 0) StoreList.Add(store);
                                            // A new page opens when _cnt reaches a page index not
                                            // yet created. With _cnt 50, 50 / 50 is 1 and
                                            // Allstores.Count is 1, so page 2 is added and
                                            // LastPage becomes 2.
                                            if (!(_cnt / 50 < Allstores.Count))
                                            {
                                                Allstores.Add(new ObservableCollection<NShopinfo>());
                                                Page newp = new Page();
                                                newp.IDX = ((_cnt / 50) + 1) + "";
                                                newp.BackColor = "#eba903";
                                                LastPage = (_cnt / 50) + 1;

                                                // Up to five numbered buttons are kept. Pages 2 to 5
                                                // are simply inserted before ▶. From page 6 on, the
                                                // lowest button at index 2 is removed first, so
                                                // after page 6 opens the buttons read 2 to 6.
                                                if (!((_cnt / 50) + 1 > 5))
                                                {
                                                    // The previous last button loses its highlight, and
                                                    // StoreList switches to the new page so the grid
                                                    // keeps showing the page being filled.
                                                    PageList[PageList.Count - 3].BackColor = "TranParent";
                                                    PageList.Insert(PageList.Count - 2, newp);
                                                    StoreList = Allstores[Allstores.Count - 1];
                                                }
                                                else
                                                {
                                                    PageList[PageList.Count - 3].BackColor = "TranParent";
                                                    PageList.RemoveAt(2);
                                                    PageList.Insert(PageList.Count - 2, newp);
                                                    StoreList = Allstores[Allstores.Count - 1];
                                                }
                                            }
                                            // Every row goes into the collection of its page. This
                                            // add comes after any new page is created, so
                                            // Allstores[_cnt / 50] always exists here.
                                            Allstores[_cnt / 50].Add(store);
                                            _cnt++;
                                        });
                                        Module_Main._MainWindow.Dispatcher.Invoke(() =>
                                        {
                                            // A second dispatcher call, run after the add, so the
                                            // index points at the row just added to the page on
                                            // screen.
                                            SelIndex = StoreList.Count - 1;
                                        });
                                    }
                                }
                                else
                                {
                                    // Unfiltered branch: builds and appends the row exactly as the
                                    // company branch above does.
                                    now_cnt++;
                                    NShopinfo store = new NShopinfo();
                                    store.Name = StrToHighpon(token["od_mall_name"].ToString());
                                    store.Cate = StrToHighpon(token["od_cate"].ToString());
                                    store.Corp = StrToHighpon(token["od_com_is"].ToString());
                                    store.URL = StrToHighpon(token["od_url"].ToString());
                                    try { store.ItemNum = StrToHighpon(string.Format("{0:n0}", int.Parse(token["od_cnt"].ToString()))); } catch { store.ItemNum = StrToHighpon(token["od_cnt"].ToString()); }
                                    if (token["od_mall_level"].ToString().Trim().Equals("SEED")) store.Rank = "일반";
                                    else if (token["od_mall_level"].ToString().Trim().Equals("POWER")) store.Rank = "파워";
                                    else if (token["od_mall_level"].ToString().Trim().Equals("BPOWER")) store.Rank = "빅파워";
                                    else if (token["od_mall_level"].ToString().Trim().Equals("PREMINUM")) store.Rank = "프리미엄";
                                    else if (token["od_mall_level"].ToString().Trim().Equals("PLATINUM")) store.Rank = "플래티넘";
                                    else store.Rank = StrToHighpon(token["od_mall_level"].ToString());
                                    store.CompanyName = StrToHighpon(token["od_mall"].ToString());
                                    store.CEO = StrToHighpon(token["od_ceo_name"].ToString());
                                    store.Tel = StrToHighpon(check_num(token["od_tel"].ToString().Replace("메일", "").Replace(",", "").Replace(".", "").Trim()));
                                    store.Addr = StrToHighpon(token["od_addr"].ToString());
                                    store.Email = StrToHighpon(token["od_email"].ToString());
                                    store.WorkNum = StrToHighpon(token["od_ein"].ToString().Replace("(우", "").Trim());
                                    store.WebNum = StrToHighpon(token["od_tong_number"].ToString());
                                    DateTime date = Convert.ToDateTime(StringHelper.strSplit(token["od_regdate"].ToString(), " ")[0]);
                                    store.Date = date.ToString("yy-MM-dd");

                                    SearchCount = (TempStore.Count + 1).ToString();
                                    TotalSearchCount = string.Format("{0:#,0}", int.Parse(SearchCount));

                                    Module_Main._MainWindow.Dispatcher.Invoke(() =>
                                    {
                                        TempStore.Add(store);
                                        if (_cnt / 50 == 0) StoreList.Add(store);
                                        if (!(_cnt / 50 < Allstores.Count))
                                        {
                                            Allstores.Add(new ObservableCollection<NShopinfo>());
                                            Page newp = new Page();
                                            newp.IDX = ((_cnt / 50) + 1) + "";
                                            newp.BackColor = "#eba903";
                                            LastPage = (_cnt / 50) + 1;

                                            if (!((_cnt / 50) + 1 > 5))
                                            {
                                                PageList[PageList.Count - 3].BackColor = "TranParent";
                                                PageList.Insert(PageList.Count - 2, newp);
                                                StoreList = Allstores[Allstores.Count - 1];
                                            }
                                            else
                                            {
                                                PageList[PageList.Count - 3].BackColor = "TranParent";
                                                PageList.RemoveAt(2);
                                                PageList.Insert(PageList.Count - 2, newp);
                                                StoreList = Allstores[Allstores.Count - 1];
                                            }
                                        }
                                        Allstores[_cnt / 50].Add(store);
                                        _cnt++;
                                    });
                                    Module_Main._MainWindow.Dispatcher.Invoke(() =>
                                    {
                                        SelIndex = StoreList.Count - 1;
                                    });
                                }
                            }
                        }
                    }
                    // Reached after every page has been read. The message is shown before the
                    // status text and StartCheck change.
                    Module_Main.ShowMessageBox(cont: "검색이 완료되었습니다.");
                    SearchStateText = "※ 추출완료";
                    StartCheck = false;
                }
                else
                {
                    Module_Main.ShowMessageBox(cont: "서버로부터 응답을 받던중 실패를 하였습니다. 잠시후 다시시도해주세요.");
                    SearchStateText = string.Empty;
                    StartCheck = false;
                }
            }
            catch (ThreadAbortException) { }
            catch (Exception)
            {
                // Any parse, network or indexing error ends the run here. The rows collected so
                // far stay in TempStore, Allstores and the pager.
                Module_Main.ShowMessageBox(cont: "서버로부터 응답을 받던중 실패를 하였습니다. 잠시후 다시시도해주세요.");
                SearchStateText = string.Empty;
                StartCheck = false;
            }
            #endregion
        }

        /// <summary>
        /// Adds dashes to an undashed number by its length. "01012345678" gives "010-1234-5678", a
        /// 10-digit number splits 3-3-4 (2-4-4 for 02), and "021234567" gives "02-123-4567". A number that already
        /// has a dash, or has another length, is returned trimmed and unchanged.
        /// </summary>
        string check_num(string num)
        {
            string tmp_str = string.Empty;
            tmp_str = num.Trim();

            try
            {
                // The dash test looks at the untrimmed input, while the length checks use the
                // trimmed copy.
                if (!num.Contains('-'))
                {
                    if (tmp_str.Length == 11) tmp_str = tmp_str.Substring(0, 3) + "-" + tmp_str.Substring(3, 4) + "-" + tmp_str.Substring(7);
                    else if (tmp_str.Length == 10 && tmp_str.StartsWith("02")) tmp_str = tmp_str.Substring(0, 2) + "-" + tmp_str.Substring(2, 4) + "-" + tmp_str.Substring(6);
                    else if (tmp_str.Length == 10) tmp_str = tmp_str.Substring(0, 3) + "-" + tmp_str.Substring(3, 3) + "-" + tmp_str.Substring(6);
                    else if (tmp_str.Length == 9) tmp_str = tmp_str.Substring(0, 2) + "-" + tmp_str.Substring(2, 3) + "-" + tmp_str.Substring(5);
                }

                return tmp_str;
            } catch { return tmp_str; }
        }

        /// <summary>
        /// Returns "-" for an empty or whitespace-only value, and otherwise the input unchanged,
        /// surrounding spaces included. A null input throws at Trim.
        /// </summary>
        string StrToHighpon(string str)
        {
            string Return = str;

            if (Return.Trim().Equals(string.Empty)) Return = "-";

           return Return;
        }

        /// <summary>
        /// Reads a store's profile page through the given proxy and copies the business details it
        /// finds into the ref arguments. Details it does not find keep their incoming values.
        /// inner_chk becomes true whenever a non-blank page comes back, even if no field matched,
        /// and a blank response changes nothing.
        /// </summary>
        void profile_set(ref string url, ref string proxy, ref string company, ref string representative, ref string num, ref string address, ref string Business_Registration, ref string Mail_order_business, ref bool inner_chk)
        {
            string ppReturn = WebControllor.ProxyGET("https://smartstore.naver.com/" + url + "/profile", null, Encoding.UTF8, "https://search.shopping.naver.com/mall/mall.nhn", proxy);

            if (ppReturn.Trim().Equals(string.Empty))
            {
            }
            else
            {
                HtmlDocument doc = new HtmlDocument();
                doc.LoadHtml(ppReturn);

                // Layout with a license block. The block's inner HTML is loaded on its own, so the
                // later XPath searches stay inside it. The k-th title is paired with the k-th
                // description by position.
                if (doc.DocumentNode.SelectSingleNode("//div[@class='wrap_license']") != null)
                {
                    doc.LoadHtml(doc.DocumentNode.SelectSingleNode("//div[@class='wrap_license']").InnerHtml);

                    // The title list is queried again on every step. A row whose description is
                    // missing throws inside the try and is skipped.
                    for (int k = 0; k < doc.DocumentNode.SelectNodes("//dt[contains(@class,'title')]").Count; k++)
                    {
                        try
                        {
                            if (doc.DocumentNode.SelectNodes("//dt[contains(@class,'title')]")[k].InnerText.Trim().Equals("상호명")) company = doc.DocumentNode.SelectNodes("//dd[contains(@class,'desc')]")[k].InnerText.Trim();
                            if (doc.DocumentNode.SelectNodes("//dt[contains(@class,'title')]")[k].InnerText.Trim().Equals("대표자")) representative = doc.DocumentNode.SelectNodes("//dd[contains(@class,'desc')]")[k].InnerText.Trim();
                            if (doc.DocumentNode.SelectNodes("//dt[contains(@class,'title')]")[k].InnerText.Trim().Equals("고객센터")) num = doc.DocumentNode.SelectNodes("//dd[contains(@class,'desc')]")[k].InnerText.Trim();
                            if (doc.DocumentNode.SelectNodes("//dt[contains(@class,'title')]")[k].InnerText.Trim().Equals("사업장 소재지")) address = doc.DocumentNode.SelectNodes("//dd[contains(@class,'desc')]")[k].InnerText.Trim();
                            if (doc.DocumentNode.SelectNodes("//dt[contains(@class,'title')]")[k].InnerText.Trim().Equals("사업자등록번호")) Business_Registration = doc.DocumentNode.SelectNodes("//dd[contains(@class,'desc')]")[k].InnerText.Trim();
                            if (doc.DocumentNode.SelectNodes("//dt[contains(@class,'title')]")[k].InnerText.Trim().Equals("통신판매업번호")) Mail_order_business = doc.DocumentNode.SelectNodes("//dd[contains(@class,'desc')]")[k].InnerText.Trim();
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
                else if(doc.DocumentNode.SelectSingleNode("//dl[@class='seller']") != null)
                {
                    // Other layout: the seller block's text is split into lines of the form label
                    // : value.
                    string[] temp = doc.DocumentNode.SelectSingleNode("//dl[@class='seller']").InnerText.Split('\n');

                    foreach (var item in temp)
                    {
                        try
                        {
                            string nitem = item.Trim();
                            // Split(':')[1] keeps only the text between the first and second
                            // colon, so a value containing a colon is cut there. The address line
                            // instead removes its label, which keeps any colons in the value.
                            if (nitem.Contains("상호명 :")) company = nitem.Split(':')[1].Trim();
                            if (nitem.Contains("대표자 :")) representative = nitem.Split(':')[1].Trim();
                            if (nitem.Contains("고객센터 :")) num = nitem.Split(':')[1].Trim();
                            if (nitem.Contains("사업장소재지:")) address = nitem.Replace("사업장소재지:","").Trim();
                            if (nitem.Contains("사업자등록번호 :")) Business_Registration = nitem.Split(':')[1].Trim();
                            if (nitem.Contains("통신판매업번호 :")) Mail_order_business = nitem.Split(':')[1].Trim();
                        }
                        catch (Exception)
                        {
                        }
                    }
                }

                // Set for any non-blank page, whichever layout matched or if neither did.
                inner_chk = true;
            }
        }

        /// <summary>
        /// Builds both charts from all rows when ChartCheckd is set; otherwise it only hides the
        /// chart column. Each chart shows the five largest groups as separate bars, plus one more
        /// bar holding the sum of the rest.
        /// </summary>
        private void ChartOpenClose()
        {
            if (ChartCheckd)
            {
                ChartColumnWidth = "332";
                // Empty collections are assigned first, so the old charts clear even if building
                // the new ones throws.
                SeriesCollection = new SeriesCollection();
                SeriesCollection2 = new SeriesCollection();

                try
                {
                    SeriesCollection S = new SeriesCollection();
                    // Rows come from every page in Allstores, so the chart covers the whole
                    // search, not just the page on screen.
                    List<NShopinfo> stores = new List<NShopinfo>();
                    foreach (var item in Allstores)
                    {
                        foreach (var item1 in item)
                            stores.Add(item1);
                    }
                    // Rows are grouped by trimmed category. Each distinct name is then counted
                    // with its own pass over all rows.
                    IEnumerable<string> cate = stores.Select(_Tmp => _Tmp.Cate.Trim());
                    cate = cate.Distinct();
                    Dictionary<string, int> shopping = new Dictionary<string, int>();
                    foreach (string Cate in cate)
                    {
                        int cnt = stores.Where(C => Cate == C.Cate.Trim()).Count();
                        shopping.Add(Cate, cnt);
                    }

                    int ii = 0;
                    int sum = 0;
                    // Example: counts A 10, B 8, C 5, D 3, E 2, F 1 and G 1 give bars for A to E,
                    // then a final bar of 2 for F and G together.
                    foreach (var item in shopping.OrderByDescending(key => key.Value))
                    {
                        if (ii < 5)
                        {
                            Module_Main._MainWindow.Dispatcher.Invoke(() =>
                            {
                                // Each bar label reads name(count), with the count taken from the
                                // chart point's X value.
                                S.Add(new LiveCharts.Wpf.RowSeries()
                                {
                                    Title = item.Key,
                                    Values = new ChartValues<ObservableValue> { new ObservableValue(item.Value) },
                                    LabelPoint = chartPoint => string.Format("{1}({0})", chartPoint.X, item.Key),
                                    DataLabels = true,
                                    FontWeight = System.Windows.FontWeights.Regular,
                                    StrokeThickness = 0,
                                    Stroke = null,
                                    RowPadding = 15,
                                    Foreground = new System.Windows.Media.SolidColorBrush((Color)System.Windows.Media.ColorConverter.ConvertFromString("#FFFFFF"))
                                });
                            });
                        }
                        else
                        {
                            sum = sum + item.Value;
                        }
                        ii++;
                    }

                    // The remainder bar is always added, with 0 when there are five groups or
                    // fewer.
                    Module_Main._MainWindow.Dispatcher.Invoke(() =>
                    {
                        S.Add(new LiveCharts.Wpf.RowSeries()
                        {
                            Title = "기타",
                            Values = new ChartValues<ObservableValue> { new ObservableValue(sum) },
                            LabelPoint = chartPoint => string.Format("기타({0})", chartPoint.X),
                            DataLabels = true,
                            FontWeight = System.Windows.FontWeights.Regular,
                            StrokeThickness = 0,
                            Stroke = null,
                            RowPadding = 15,
                            Foreground = new System.Windows.Media.SolidColorBrush((Color)System.Windows.Media.ColorConverter.ConvertFromString("#FFFFFF"))
                        });
                    });

                    // Assigning through the property raises the change notification that redraws
                    // the chart.
                    SeriesCollection = S;
                }
                catch (Exception ex)
                {
                    // A failure in the category chart shows the exception text in a dialog, and
                    // the region chart is still built.
                    MessageBox.Show(ex.ToString());
                }

                try
                {
                    SeriesCollection S = new SeriesCollection();
                    List<NShopinfo> stores = new List<NShopinfo>();
                    foreach (var item in Allstores)
                    {
                        foreach (var item1 in item)
                            stores.Add(item1);
                    }
                    // The region is the first space-separated word of the address. Blank addresses
                    // were stored as "-", which the test below skips.
                    IEnumerable<string> cate = stores.Select(_Tmp => _Tmp.Addr.Split(' ')[0].Trim());
                    cate = cate.Distinct();
                    Dictionary<string, int> shopping = new Dictionary<string, int>();
                    foreach (string Cate in cate)
                    {
                        // A word containing neither 시 nor 도 is not treated as a region and is left
                        // out of the chart entirely, the remainder bar included.
                        if (Cate.IndexOf("시") == -1 && Cate.IndexOf("도") == -1) continue;
                        int cnt = stores.Where(C => Cate == C.Addr.Split(' ')[0].Trim()).Count();
                        // Long region names are shortened, so "서울특별시" and "서울시" both become "서울".
                        // Replace acts anywhere in the word, not only on whole names.
                        string repcate = Cate.Replace("서울특별시", "서울")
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
                        // When two spellings collapse to one name, their counts are added together.
                        if (shopping.ContainsKey(repcate)) { shopping[repcate] += cnt; continue; }
                        shopping.Add(repcate, cnt);
                    }

                    int ii = 0;
                    int sum = 0;
                    foreach (var item in shopping.OrderByDescending(key => key.Value))
                    {
                        if (ii < 5)
                        {
                            Module_Main._MainWindow.Dispatcher.Invoke(() =>
                            {
                                S.Add(new LiveCharts.Wpf.RowSeries()
                                {
                                    Title = item.Key,
                                    Values = new ChartValues<ObservableValue> { new ObservableValue(item.Value) },
                                    LabelPoint = chartPoint => string.Format("{1}({0})", chartPoint.X, item.Key),
                                    DataLabels = true,
                                    FontWeight = System.Windows.FontWeights.Regular,
                                    StrokeThickness = 0,
                                    Stroke = null,
                                    RowPadding = 15,
                                    Foreground = new System.Windows.Media.SolidColorBrush((Color)System.Windows.Media.ColorConverter.ConvertFromString("#FFFFFF"))
                                });
                            });
                        }
                        else
                        {
                            sum = sum + item.Value;
                        }
                        ii++;
                    }

                    Module_Main._MainWindow.Dispatcher.Invoke(() =>
                    {
                        S.Add(new LiveCharts.Wpf.RowSeries()
                        {
                            Title = "기타",
                            Values = new ChartValues<ObservableValue> { new ObservableValue(sum) },
                            LabelPoint = chartPoint => string.Format("기타({0})", chartPoint.X),
                            DataLabels = true,
                            FontWeight = System.Windows.FontWeights.Regular,
                            StrokeThickness = 0,
                            Stroke = null,
                            RowPadding = 15,
                            Foreground = new System.Windows.Media.SolidColorBrush((Color)System.Windows.Media.ColorConverter.ConvertFromString("#FFFFFF"))
                        });
                    });

                    SeriesCollection2 = S;
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.ToString());
                }
            }
            else if (!ChartCheckd)
            {
                // Unchecking only hides the column; the series built last stay in place.
                ChartColumnWidth = "0";
            }
        }


        /// <summary>
        /// Resets the tab after a confirmation. It stops a running search, clears the rows, pager
        /// and page collections, restores the default dates and filters, and hides the chart. With
        /// no rows it only reports that there is nothing to reset.
        /// </summary>
        void init(Thread thr, ObservableCollection<NShopinfo> lv)
        {
            if (!(StoreList.Count > 0)) { Module_Main.ShowMessageBox(cont:"초기화 할 데이터가 없습니다"); return; }
            Module_Main.ShowMessageBoxYesNo(cont: "현재 페이지를 초기화 하겠습니까?");
            if (Module_Main.MessageBox)
            {
                if (thr != null && thr.IsAlive) thr.Abort();
                // Index 0 is the 'all' category entry.
                ComboboxIndex = 0;
                // lv is the StoreList passed in by ResetCommand. It is cleared before StoreList is
                // replaced with a new empty collection.
                lv.Clear();
                TempStore.Clear();
                // PageList is left empty, so no pager buttons show until the next search adds
                // them.
                PageList = new ObservableCollection<Page>();
                Allstores = new List<ObservableCollection<NShopinfo>>();
                StoreList = new ObservableCollection<NShopinfo>();
                Product.Clear();
                DateTime date = DateTime.Now;
                date = date.AddDays(-2);
                // Going through the setters runs DateSelected on the restored dates; the end date
                // goes first, so the start date is never checked against an older end date.
                EDate = date.ToString("yyyy-MM-dd");
                date = DateTime.Now;
                date = date.AddDays(-2);
                SDate = date.ToString("yyyy-MM-dd");
                SerachTitle = string.Empty;
                CorpChecked = false;
                TelChecked = false;
                SearchStateText = string.Empty;
                TotalSearchCount = "0";
                ChartColumnWidth = "0";
                ChartCheckd = false;
                // The yes answer is cleared so the next prompt starts without it.
                Module_Main.MessageBox = false;
            }
        }

        /// <summary>
        /// Exports TempStore, which holds the rows of every page rather than only the page on
        /// screen. With no rows it only shows a message. Any exception, such as the target file
        /// being open elsewhere, is reported as a save failure.
        /// </summary>
        private void SaveExc()
        {
            #region Excel
            try
            {
                if (TempStore.Count > 0)
                {
                    string Tmp = "[";
                    foreach (var item in TempStore)
                    {
                        if(Tmp != "[")
                        {
                            Tmp += ",";
                        }
                        Tmp += "{\"name\":\""+ item.Name.ToString() + "\"," +
                                "\"cate\":\"" + item.Cate.ToString() + "\"," +
                                "\"corp\":\"" + item.Corp.ToString() + "\"," +
                                "\"url\":\"" + item.URL.ToString() + "\"," +
                                "\"itemnum\":\"" + item.ItemNum.ToString().Replace(',', ' ').Trim() + "\"," +
                                "\"rank\":\"" + item.Rank.ToString() + "\"," +
                                "\"companyname\":\"" + item.CompanyName.ToString() + "\"," +
                                "\"ceo\":\"" + item.CEO.ToString() + "\"," +
                                "\"tel\":\"" + item.Tel.ToString() + "\"," +
                                "\"addr\":\"" + item.Addr.ToString().Replace(',', ' ').Trim() + "\"," +
                                "\"email\":\"" + item.Email.ToString() + "\"," +
                                "\"worknum\":\"" + item.WorkNum.ToString() + "\"," +
                                "\"webnum\":\"" + item.WebNum.ToString() + "\"," +
                                "\"date\":\"" + item.Date.ToString() + "\"}";
                    }
                    Tmp += "]";
                    
                    // The file name carries a yyyyMMddHHmmss timestamp and the row count, so 1234
                    // rows end the name with "1234개". The header lists the 14 columns in the order
                    // Excel writes them.
                    Excel(TempStore.ToList(), "[오픈마켓 판매자 수집기_N샵_" + DateTime.Now.ToString("yyyyMMddHHmmss").Replace('.', ' ').Replace(':', ' ') + "] " + TempStore.Count.ToString() + "개",
                        "쇼핑몰명,카테고리,법인,URL,상품수,몰등급,상호,대표자명," + "전화번호,주소,이메일,사업자등록증,통신판매업번호,등록일\n");
                }
                else
                {
                    Module_Main.ShowMessageBox(cont: "저장할 항목이 없습니다.");
                }
            }
            catch (Exception e) { Console.WriteLine(e.ToString()); Module_Main.ShowMessageBox(cont: "추출내용을 저장하지 못했습니다. 파일이 열려 있는지 확인 후 다시시도해주세요."); }
            #endregion
        }

        /// <summary>
        /// Writes one CSV line per row under the given header.
        /// </summary>
        public void Excel(List<NShopinfo> infoList, string filename, string columNames)
        {
            // The file goes to the desktop folder. The name has * and . removed and .csv appended,
            // and FileMode.Create overwrites any file of the same name.
            FileStream fs = new FileStream(System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory),
                filename.Replace("*", "").Replace(".", "")) + ".csv", FileMode.Create, FileAccess.Write);

            StreamWriter writer = new StreamWriter(fs, Encoding.Default);
            writer.Write(columNames);

            foreach (NShopinfo info in infoList)
            {
                string _temp = string.Empty;

                _temp += info.Name.Replace(',', ' ').Trim() + ",";
                _temp += info.Cate.Replace(',', ' ').Trim() + ",";
                _temp += info.Corp + ",";
                _temp += info.URL + ",";
                // Fields are not quoted, so the commas inside names, categories, item counts and
                // addresses are turned into spaces to keep the columns aligned.
                _temp += info.ItemNum.Replace(',', ' ').Trim() + ",";
                _temp += info.Rank + ",";
                _temp += info.CompanyName.Replace(',', ' ').Trim() + ",";
                _temp += info.CEO.Replace(',', ' ').Trim() + ",";
                _temp += info.Tel + ",";
                _temp += info.Addr.Replace(',', ' ').Trim() + ",";
                _temp += info.Email + ",";
                _temp += info.WorkNum + ",";
                _temp += info.WebNum + ",";
                _temp += info.Date + ",";
                _temp += "\n";

                writer.Write(_temp);
            }
            writer.Close();
            fs.Close();

            // Shown only after the writer and the stream are closed.
            Module_Main.ShowMessageBox(cont: "[N샵]탭 추출내용이 바탕화면에 저장되었습니다.");
        }

        /// <summary>
        /// Opens a row's URL with the system's default handler, but only for an absolute http or
        /// https address. A parameter that is not an NShopinfo, a null or relative URL, another
        /// scheme, or a failure in Process.Start all end without a message.
        /// </summary>
        protected void Golink(object p)
        {
            if (p == null) return;
            NShopinfo product = p as NShopinfo;

            try 
            {
                Uri uri;
                if (product == null || product.URL == null) return;
                if (!Uri.TryCreate(product.URL.Trim(), UriKind.Absolute, out uri)) return;
                // Schemes other than http and https, such as file, are refused before anything
                // starts.
                if (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps) return;
                System.Diagnostics.Process.Start(uri.AbsoluteUri);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Checks a date that the SDate or EDate setter has just stored. DateType "1" is the start
        /// date and "2" the end date. A bad value is corrected by assigning through the setter
        /// again, which calls this method once more with the corrected value.
        /// </summary>
        void DateSelected(string Date, string DateType)
        {
            try
            {
                // The latest allowed moment is two days before now, time of day included. A date
                // string parses to midnight, so that day itself still passes the cap below.
                DateTime today = DateTime.Now.AddDays(-2);

                if (DateType == "1")
                {
                    if (DateTime.Parse(Date) > DateTime.Parse(EDate))
                    {
                        Module_Main.ShowMessageBox(cont: "[N샵]탭 시작날짜가 종료날짜보다 이후일 수 없습니다.");
                        // A start later than the end is set equal to the end date.
                        SDate = EDate;
                        return;
                    }
                }
                if (DateType == "2")
                {
                    if (DateTime.Parse(Date) < DateTime.Parse(SDate))
                    {
                        Module_Main.ShowMessageBox(cont: "[N샵]탭 종료날짜가 시작날짜보다 작습니다.");
                        // An end earlier than the start is reset to the latest allowed date, not
                        // to the start date.
                        EDate = today.ToString("yyyy-MM-dd");
                        return;
                    }
                }

                // Both dates are capped at the latest allowed day.
                if (DateTime.Parse(Date) > today)
                {
                    Module_Main.ShowMessageBox(cont: today.ToString("yyyy-MM-dd") + "일 보다 초과할 수 없습니다.");
                    if (DateType == "1")
                    {
                        SDate = today.ToString("yyyy-MM-dd");
                    }
                    else
                    {
                        EDate = today.ToString("yyyy-MM-dd");
                    }
                }
            } catch
            {
                // Any parse error, including an empty or unreadable date, ends here, and the bad
                // text stays in the property.
                Module_Main.ShowMessageBox(cont: "정상적으로 다시 선택해주세요.");
            }
        }

        /// <summary>
        /// Handles clicks on the pager. The highlighted numbered button marks the page on screen,
        /// and page number n shows Allstores[n - 1]. Clicks are ignored while a search is running.
        /// </summary>
        private void ChagePage(object p)
        {
            if (p == null) return;
            Page page = p as Page;
            // A button labelled with three dots does nothing.
            if (page.IDX == "...") return;
            if (Module_Main.IsWorking((int)THREAD_STATE.Working)) return;
            if (page.IDX == "◀◀")
            {
                // Already on the first page when the first numbered button is 1 and highlighted.
                if (int.Parse(PageList[2].IDX) <= 1 && PageList[2].BackColor == "#eba903")
                {
                    Module_Main.ShowMessageBox("", "첫번째 페이지입니다.");
                    return;
                }

                // Rebuild: the arrows plus buttons 1 to at most 5, never beyond LastPage, with 1
                // highlighted and page 1 shown.
                for (int i = 0; i < PageList.Count(); i++) PageList[i].BackColor = "Transparent";
                PageList.Clear();

                page = new Page();
                page.Visible1 = "Hidden";
                page.Visible2 = "Visible";
                page.Width = "0";
                page.Width1 = "Auto";
                page.Height1 = "Auto";
                page.Path = "/Resources/Ico_fast_arrow_left.png";
                page.IDX = "◀◀";
                PageList.Add(page);
                page = new Page();
                page.IDX = "◀";
                page.Visible1 = "Hidden";
                page.Visible2 = "Visible";
                page.Width = "0";
                page.Width1 = "5";
                page.Height1 = "10";
                page.Path = "/Resources/pager_left_left.png";
                PageList.Add(page);

                // Example: LastPage 8 gives buttons 1 to 5, and LastPage 3 gives 1 to 3.
                for (int i = 1; i <= LastPage; i++)
                {
                    page = new Page();
                    if (i == 1) page.BackColor = "#eba903";
                    else if (i <= 5) page.BackColor = "Trasparent";
                    else break;
                    page.IDX = "" + i;
                    PageList.Add(page);
                }

                page = new Page();
                page.IDX = "▶";
                page.Visible1 = "Hidden";
                page.Visible2 = "Visible";
                page.Width = "0";
                page.Width1 = "5";
                page.Height1 = "10";
                page.Path = "/Resources/pager_left_lright.png";
                PageList.Add(page);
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

                StoreList = Allstores[0];
            }
            else if (page.IDX == "▶▶")
            {
                // Already on the last page when the last numbered button is at least LastPage and
                // highlighted.
                if (int.Parse(PageList[PageList.Count() - 3].IDX) >= LastPage && PageList[PageList.Count() - 3].BackColor == "#eba903")
                {
                    Module_Main.ShowMessageBox("", "마지막 페이지입니다.");
                    return;
                }

                for (int i = 0; i < PageList.Count(); i++) PageList[i].BackColor = "Transparent";
                PageList.Clear();

                page = new Page();
                page.Visible1 = "Hidden";
                page.Visible2 = "Visible";
                page.Width = "0";
                page.Width1 = "Auto";
                page.Height1 = "Auto";
                page.Path = "/Resources/Ico_fast_arrow_left.png";
                page.IDX = "◀◀";
                PageList.Add(page);
                page = new Page();
                page.IDX = "◀";
                page.Visible1 = "Hidden";
                page.Visible2 = "Visible";
                page.Width = "0";
                page.Width1 = "5";
                page.Height1 = "10";
                page.Path = "/Resources/pager_left_left.png";
                PageList.Add(page);

                // Shows the last five pages. LastPage 7 gives buttons 3 to 7 with 7 highlighted.
                // LastPage 3 skips -1 and 0 and gives 1 to 3.
                for (int i = LastPage - 4; i <= LastPage; i++)
                {
                    page = new Page();
                    if (i == LastPage) page.BackColor = "#eba903";
                    else if (i >= 1) page.BackColor = "Trasparent";
                    else continue;
                    page.IDX = "" + i;
                    PageList.Add(page);
                }

                page = new Page();
                page.IDX = "▶";
                page.Visible1 = "Hidden";
                page.Visible2 = "Visible";
                page.Width = "0";
                page.Width1 = "5";
                page.Height1 = "10";
                page.Path = "/Resources/pager_left_lright.png";
                PageList.Add(page);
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

                // Page LastPage is held in Allstores[LastPage - 1].
                StoreList = Allstores[LastPage - 1];
            }
            else if(page.IDX == "◀")
            {
                if (int.Parse(PageList[2].IDX) <= 1 && PageList[2].BackColor == "#eba903")
                {
                    Module_Main.ShowMessageBox("", "첫번째 페이지입니다.");
                    return;
                }
                else if (PageList[2].BackColor != "#eba903")
                {
                    // The highlight is not on the first button, so it moves one button left inside
                    // the visible set. The scan runs from the last numbered button down to index
                    // 3: buttons above the highlight and the highlight itself are cleared, and the
                    // button just below it is highlighted and shown.
                    int check = 0;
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
                            StoreList = Allstores[int.Parse(PageList[i].IDX) - 1];
                        }
                    }

                    // If no earlier button was found, the first button is highlighted and its page
                    // is shown.
                    if (check != 2)
                    {
                        PageList[2].BackColor = "#eba903";
                        StoreList = Allstores[int.Parse(PageList[2].IDX) - 1];
                    }
                }
                else
                {
                    // The highlight is on the first button but earlier pages exist, so the set
                    // shifts left by one. The last button is removed, and a button one lower than
                    // the old first is inserted and highlighted: 3 to 7 with 3 highlighted becomes
                    // 2 to 6 with 2 highlighted.
                    for (int i = 0; i < PageList.Count(); i++) PageList[i].BackColor = "Transparent";
                    PageList.RemoveAt(PageList.Count() - 3);
                    Page newp = new Page();
                    newp.IDX = (int.Parse(PageList[2].IDX) - 1).ToString();
                    newp.BackColor = "#eba903";
                    PageList.Insert(2, newp);
                    StoreList = Allstores[int.Parse(newp.IDX) - 1];
                }
            }
            else if (page.IDX == "▶")
            {
                if (int.Parse(PageList[PageList.Count() - 3].IDX) >= LastPage && PageList[PageList.Count() - 3].BackColor == "#eba903")
                {
                    Module_Main.ShowMessageBox("", "마지막 페이지입니다.");
                    return;
                }
                else if (PageList[PageList.Count() - 3].BackColor != "#eba903")
                {
                    // Mirror of ◀. The scan runs from index 2 up to the second-to-last numbered
                    // button, clearing up to the highlight and highlighting the next one.
                    int check = 0;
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
                            StoreList = Allstores[int.Parse(PageList[i].IDX) - 1];
                        }
                    }

                    // No later button got the highlight inside the loop, so the last numbered
                    // button takes it.
                    if (check != 2)
                    {
                        PageList[PageList.Count() - 3].BackColor = "#eba903";
                        StoreList = Allstores[int.Parse(PageList[PageList.Count() - 3].IDX) - 1];
                    }
                }
                else
                {
                    // Shift right by one. The first button is removed, and a button one above the
                    // old last is added and highlighted: 2 to 6 with 6 highlighted and LastPage 7
                    // becomes 3 to 7.
                    for (int i = 0; i < PageList.Count(); i++) PageList[i].BackColor = "Transparent";
                    PageList.RemoveAt(2);
                    Page newp = new Page();
                    newp.IDX = (int.Parse(PageList[PageList.Count() - 3].IDX) + 1).ToString();
                    newp.BackColor = "#eba903";
                    PageList.Insert(PageList.Count() - 2, newp);
                    StoreList = Allstores[int.Parse(newp.IDX) - 1];
                }
            }
            else
            {
                // A numbered button: all highlights are cleared, the clicked one is highlighted
                // and its page is shown.
                for (int j = 0; j < PageList.Count(); j++) PageList[j].BackColor = "Transparent";
                page.BackColor = "#eba903";
                StoreList = Allstores[int.Parse(page.IDX) - 1];
            }
        }

        #region old

        /// <summary>
        /// Loads the category choices the same way the constructor's background thread does:
        /// non-empty names from the server, sorted, behind the 'all' entry, with a message on any
        /// failure.
        /// </summary>
        private void ft()
        {
            try
            {
                var res = WebControllor.ServerSender("http://collector-server.example/lib/control.siso", string.Format("&dbControl={0}&keyword={1}&word={2}", "setMallDataCateListCnt", "od_class", "N샵"));
                List<string> Sort_STR = new List<string>();
                foreach (var item in res["data"])
                {
                    if (!item["od_cate"].ToString().Equals(string.Empty))
                    {
                        Sort_STR.Add(item["od_cate"].ToString());
                    }
                }

                Sort_STR.Sort();
                Module_Main._MainWindow.Dispatcher.Invoke(() =>
                {
                    Comboboxinfo cbinfo = new Comboboxinfo();
                    cbinfo.item = "전체";
                    ComboboxList.Add(cbinfo);

                    foreach (var cate in Sort_STR)
                    {
                        Comboboxinfo cbinfo1 = new Comboboxinfo();
                        cbinfo1.item = cate;
                        ComboboxList.Add(cbinfo1);
                    }
                });
            }
            catch (Exception)
            {
                Module_Main.ShowMessageBox(cont: "카테고리를 불러오는데 실패하였습니다.");
            }
        }
        #endregion

        #endregion

    }
}
