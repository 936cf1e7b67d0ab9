/*
 * Acts as the main window's view model. It builds fifteen page view models in a fixed order, and
 * the VisibleIDX setter picks one of them by list position while setting the strings that color
 * the tab bar. The click methods behind the commands check Module_Main.Hello_Id and
 * Module_Main.IsthrWorking before they switch pages, and they widen the main window to at least
 * 1100. LogOut aborts the six tab threads and empties each collector page. The constructor must
 * fill PageViewModels before it first sets VisibleIDX, because every branch of that setter indexes
 * the list.
 */
using 오픈마켓판매자수집기.Helper;
using 오픈마켓판매자수집기.Model;
using 오픈마켓판매자수집기.ViewModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Input;
using Hardcodet.Wpf.TaskbarNotification;
using System.Management;
using System.Windows.Media;
using System.Windows.Threading;
using System.Diagnostics;

namespace 오픈마켓판매자수집기
{
    /// <summary>
    /// Derives from ObservableObject and uses both its OnPropertyChanged and its
    /// RaisePropertyChanged. Every plain setter in this class raises its notification even when the
    /// new value equals the old one. CurrentPageViewModel is the only property that checks for a
    /// real change first.
    /// </summary>
    public class MainWindowModel : ObservableObject
    {
        #region 작업 표시줄 관련(알림, 시간제한)

        /// <summary>
        /// Sent as the CLASS parameter of the notice request in GetNotice. The field is public,
        /// static and writable, so a change made anywhere alters the query for every instance from
        /// the next GetNotice call on.
        /// </summary>
        public static string Classname = "marketdbpro";
        #endregion

        #region 프로퍼티

        /// <summary>
        /// Backing field for ChangePageCommand. It stays null until that property is first read,
        /// and the command is created at that point.
        /// </summary>
        ICommand _changePageCommand;

        /// <summary>
        /// The page shown in the content area. The VisibleIDX setter and ChangeViewModel write it,
        /// always through CurrentPageViewModel, whose setter raises notification only when the
        /// reference actually changes.
        /// </summary>
        private IPageViewModel _currentPageViewModel;

        /// <summary>
        /// Backing list for PageViewModels, created lazily by its getter. Positions 0 to 14 come
        /// from the Add order in the constructor, and both the VisibleIDX branches and ChangeSize
        /// rely on those positions.
        /// </summary>
        List<IPageViewModel> _pageViewModels;
        public const string url = "http://";
        public const string URL = "market.example";
        /// <summary>
        /// The payment-related properties below only store a value and raise change notification.
        /// No method in this class assigns any of them after their initial values.
        /// </summary>
        public string PayStatus { get { return _PayStatus; } set { _PayStatus = value; OnPropertyChanged("PayStatus"); } }
        public string SubPayStatus { get { return _SubPayStatus; } set { _SubPayStatus = value; OnPropertyChanged("SubPayStatus"); } }
        public string PayButtonStatus { get { return _PayButtonStatus; } set { _PayButtonStatus = value; OnPropertyChanged("PayButtonStatus"); } }
        public int PayVisibleIDX { get { return _PayVisibleIDX; } set { _PayVisibleIDX = value; OnPropertyChanged("PayVisibleIDX"); } }
        public int ManageMonthlyDelay { get { return _ManageMonthlyDelay; } set { _ManageMonthlyDelay = value; OnPropertyChanged("ManageMonthlyDelay"); } }
        private bool 구매여부 = false;
        private string _PayStatus = "프로그램 구매 전";
        private string _SubPayStatus = "입니다.";
        private string _PayButtonStatus = "결제하기";
        private int _PayVisibleIDX = -1;
        private int _ManageMonthlyDelay = 1800;

        /// <summary>
        /// Starts null, and nothing in this class assigns it, so any code that uses the taskbar
        /// icon must set it first.
        /// </summary>
        public TaskbarIcon notifyIcon { get; set; } = null;


        /// <summary>
        /// Backing field for the page index. The field starts at 0 but skips the setter, so the
        /// page and tab styling only take effect once the constructor assigns VisibleIDX = 0.
        /// </summary>
        private int _VisibleIDX = 0;

        /// <summary>
        /// The index selects a page by its position in PageViewModels: 0 LoginViewModel, 1
        /// MyPageViewModel, 2 TotalCollectionViewModel, 3 NShopViewModel, 4 AuctionViewModel, 5
        /// GmarketViewModel, 6 CoupangViewModel, 7 CoupangNewViewModel, 8 NoticePageViewModel, 9
        /// RegisterViewModel, 10 LoadingViewModel, 11 PwdSearchViewModel, 12 PaymentViewModel, 13
        /// Register1ViewModel, 14 SignOKViewModel. A value outside 0 to 14 changes no page, but it
        /// is still stored and announced. There is no equality check, so setting the same index
        /// again reruns its branch, including any Init call.
        /// </summary>
        public int VisibleIDX
        {
            get { return _VisibleIDX; }
            set
            {
                _VisibleIDX = value;
                // Forces a full garbage collection on every assignment, once before the branch
                // runs and once after it.
                GC.Collect();
                // Index 0 draws every tab unselected, highlights LogOutColor, hides LoginVisible
                // and shows LoginVisible1. LogOut assigns this index and then repeats the same
                // style assignments itself.
                if (_VisibleIDX == 0)
                {
                    LoginState = " 로그인";
                    MyPageColor = "Trasparent";
                    LoginColor = "Trasparent";
                    LogOutColor = "#3b3d4c";
                    TotalTabGradient = "Trasparent";
                    TotalTabGradient1 = "Trasparent";
                    NShopTabGradient = "Trasparent";
                    NShopTabGradient1 = "Trasparent";
                    AuctionTabGradient = "Trasparent";
                    AuctionTabGradient1 = "Trasparent";
                    GmarketTabGradient = "Trasparent";
                    GmarketTabGradient1 = "Trasparent";
                    CoupangTabGradient = "Trasparent";
                    CoupangTabGradient1 = "Trasparent";
                    CoupangNewTabGradient = "Trasparent";
                    CoupangNewTabGradient1 = "Trasparent";
                    TotalBColor = "Transparent";
                    NShopBColor = "Transparent";
                    AuctionBColor = "Transparent";
                    GmarketBColor = "Transparent";
                    CoupangBColor = "Transparent";
                    CoupangNewBColor = "Transparent";
                    TotalFontColor = "#676767";
                    NShopFontColor = "#676767";
                    AuctionFontColor = "#676767";
                    GmarketFontColor = "#676767";
                    CoupangFontColor = "#676767";
                    CoupangNewFontColor = "#676767";
                    TotallImg = "/Resources/ico_tab01_off.png";
                    NShopImg = "/Resources/ico_tab02_off.png";
                    AuctionImg = "/Resources/ico_tab03_off.png";
                    GmarketImg = "/Resources/ico_tab04_off.png";
                    CoupangImg = "/Resources/ico_tab05_off.png";
                    CoupangNewImg = "/Resources/ico_tab06_off.png";
                    LoginVisible = "Hidden";
                    LoginVisible1 = "Visible";
                    // No branch of this setter ever lights the KW set. Branches 0 through 9 only
                    // reset it to the unselected values, and branches 10 to 14 leave it alone.
                    KWColor = "Transparent";
                    KWFontColor = "#676767";
                    KWTabGradient1 = "Trasparent";
                    KWTabGradient = "Trasparent";

                    // This indexer throws ArgumentOutOfRangeException if it runs before the
                    // constructor has added the pages, which is why the first assignment comes
                    // after the Add calls.
                    CurrentPageViewModel = PageViewModels[0];
                    // Runs on every switch to index 0. When LogOut triggers it, it runs before
                    // Module_Main.Hello_Id and Module_Main.IsLogin are reset, so Initialize still
                    // sees the logged-in values.
                    LoginViewModel.Initialize();
                    // The lowercase double fromWidth is set to 1100 by every branch from 0 to 14.
                    // It is a separate property from the string FromWidth, which HideGrid
                    // computes.
                    fromWidth = 1100;
                }
                else if (_VisibleIDX == 1)
                {
                    LoginState = " 로그아웃";
                    MyPageColor = "#3b3d4c";
                    LoginColor = "Trasparent";
                    LogOutColor = "Trasparent";
                    TotalTabGradient = "Trasparent";
                    TotalTabGradient1 = "Trasparent";
                    NShopTabGradient = "Trasparent";
                    NShopTabGradient1 = "Trasparent";
                    AuctionTabGradient = "Trasparent";
                    AuctionTabGradient1 = "Trasparent";
                    GmarketTabGradient = "Trasparent";
                    GmarketTabGradient1 = "Trasparent";
                    CoupangTabGradient = "Trasparent";
                    CoupangTabGradient1 = "Trasparent";
                    CoupangNewTabGradient = "Trasparent";
                    CoupangNewTabGradient1 = "Trasparent";
                    TotalBColor = "Transparent";
                    NShopBColor = "Transparent";
                    AuctionBColor = "Transparent";
                    GmarketBColor = "Transparent";
                    CoupangBColor = "Transparent";
                    CoupangNewBColor = "Transparent";
                    TotalFontColor = "#676767";
                    NShopFontColor = "#676767";
                    AuctionFontColor = "#676767";
                    GmarketFontColor = "#676767";
                    CoupangFontColor = "#676767";
                    CoupangNewFontColor = "#676767";
                    TotallImg = "/Resources/ico_tab01_off.png";
                    NShopImg = "/Resources/ico_tab02_off.png";
                    AuctionImg = "/Resources/ico_tab03_off.png";
                    GmarketImg = "/Resources/ico_tab04_off.png";
                    CoupangImg = "/Resources/ico_tab05_off.png";
                    CoupangNewImg = "/Resources/ico_tab06_off.png";
                    LoginVisible = "Visible";
                    LoginVisible1 = "Hidden";
                    KWColor = "Transparent";
                    KWFontColor = "#676767";
                    KWTabGradient1 = "Trasparent";
                    KWTabGradient = "Trasparent";
                    CurrentPageViewModel = PageViewModels[1];
                    // UserName is copied into the page on each visit. A later change to UserName
                    // reaches MyPageViewModel only through this copy, the next time index 1 is
                    // set.
                    MyPageViewModel.UserName = UserName;
                    fromWidth = 1100;
                }
                else if (_VisibleIDX == 2)
                {
                    MyPageColor = "Trasparent";
                    LoginColor = "Trasparent";
                    LogOutColor = "Trasparent";
                    TotalTabGradient = "#FFeba903";
                    TotalTabGradient1 = "#FF3b3d4c";
                    NShopTabGradient = "Trasparent";
                    NShopTabGradient1 = "Trasparent";
                    AuctionTabGradient = "Trasparent";
                    AuctionTabGradient1 = "Trasparent";
                    GmarketTabGradient = "Trasparent";
                    GmarketTabGradient1 = "Trasparent";
                    CoupangTabGradient = "Trasparent";
                    CoupangTabGradient1 = "Trasparent";
                    CoupangNewTabGradient = "Trasparent";
                    CoupangNewTabGradient1 = "Trasparent";
                    TotalBColor = "#D49902";
                    NShopBColor = "Transparent";
                    AuctionBColor = "Transparent";
                    GmarketBColor = "Transparent";
                    CoupangBColor = "Transparent";
                    CoupangNewBColor = "Transparent";
                    TotalFontColor = "White";
                    NShopFontColor = "#676767";
                    AuctionFontColor = "#676767";
                    GmarketFontColor = "#676767";
                    CoupangFontColor = "#676767";
                    CoupangNewFontColor = "#676767";
                    TotallImg = "/Resources/ico_tab01_on.png";
                    NShopImg = "/Resources/ico_tab02_off.png";
                    AuctionImg = "/Resources/ico_tab03_off.png";
                    GmarketImg = "/Resources/ico_tab04_off.png";
                    CoupangImg = "/Resources/ico_tab05_off.png";
                    CoupangNewImg = "/Resources/ico_tab06_off.png";
                    LoginVisible = "Visible";
                    LoginVisible1 = "Hidden";
                    KWColor = "Transparent";
                    KWFontColor = "#676767";
                    KWTabGradient1 = "Trasparent";
                    KWTabGradient = "Trasparent";
                    CurrentPageViewModel = PageViewModels[2];
                    fromWidth = 1100;
                }
                else if (_VisibleIDX == 3)
                {
                    MyPageColor = "Trasparent";
                    LoginColor = "Trasparent";
                    LogOutColor = "Trasparent";
                    TotalTabGradient = "Trasparent";
                    TotalTabGradient1 = "Trasparent";
                    NShopTabGradient = "#FFeba903";
                    NShopTabGradient1 = "#FF3b3d4c";
                    AuctionTabGradient = "Trasparent";
                    AuctionTabGradient1 = "Trasparent";
                    GmarketTabGradient = "Trasparent";
                    GmarketTabGradient1 = "Trasparent";
                    CoupangTabGradient = "Trasparent";
                    CoupangTabGradient1 = "Trasparent";
                    CoupangNewTabGradient = "Trasparent";
                    CoupangNewTabGradient1 = "Trasparent";
                    TotalBColor = "Transparent";
                    NShopBColor = "#D49902";
                    AuctionBColor = "Transparent";
                    GmarketBColor = "Transparent";
                    CoupangBColor = "Transparent";
                    CoupangNewBColor = "Transparent";
                    TotalFontColor = "#676767";
                    NShopFontColor = "White";
                    AuctionFontColor = "#676767";
                    GmarketFontColor = "#676767";
                    CoupangFontColor = "#676767";
                    CoupangNewFontColor = "#676767";
                    TotallImg = "/Resources/ico_tab01_off.png";
                    NShopImg = "/Resources/ico_tab02_on.png";
                    AuctionImg = "/Resources/ico_tab03_off.png";
                    GmarketImg = "/Resources/ico_tab04_off.png";
                    CoupangImg = "/Resources/ico_tab05_off.png";
                    CoupangNewImg = "/Resources/ico_tab06_off.png";
                    LoginVisible = "Visible";
                    LoginVisible1 = "Hidden";
                    KWColor = "Transparent";
                    KWFontColor = "#676767";
                    KWTabGradient1 = "Trasparent";
                    KWTabGradient = "Trasparent";
                    CurrentPageViewModel = PageViewModels[3];
                    fromWidth = 1100;
                }

                else if (_VisibleIDX == 4)
                {
                    MyPageColor = "Trasparent";
                    LoginColor = "Trasparent";
                    LogOutColor = "Trasparent";
                    TotalTabGradient = "Trasparent";
                    TotalTabGradient1 = "Trasparent";
                    NShopTabGradient = "Trasparent";
                    NShopTabGradient1 = "Trasparent";
                    AuctionTabGradient = "#FFeba903";
                    AuctionTabGradient1 = "#FF3b3d4c";
                    GmarketTabGradient = "Trasparent";
                    GmarketTabGradient1 = "Trasparent";
                    CoupangTabGradient = "Trasparent";
                    CoupangTabGradient1 = "Trasparent";
                    CoupangNewTabGradient = "Trasparent";
                    CoupangNewTabGradient1 = "Trasparent";
                    TotalBColor = "Transparent";
                    NShopBColor = "Transparent";
                    AuctionBColor = "#D49902";
                    GmarketBColor = "Transparent";
                    CoupangBColor = "Transparent";
                    CoupangNewBColor = "Transparent";
                    TotalFontColor = "#676767";
                    NShopFontColor = "#676767";
                    AuctionFontColor = "White";
                    GmarketFontColor = "#676767";
                    CoupangFontColor = "#676767";
                    CoupangNewFontColor = "#676767";
                    TotallImg = "/Resources/ico_tab01_off.png";
                    NShopImg = "/Resources/ico_tab02_off.png";
                    AuctionImg = "/Resources/ico_tab03_on.png";
                    GmarketImg = "/Resources/ico_tab04_off.png";
                    CoupangImg = "/Resources/ico_tab05_off.png";
                    CoupangNewImg = "/Resources/ico_tab06_off.png";
                    LoginVisible = "Visible";
                    LoginVisible1 = "Hidden";
                    KWColor = "Transparent";
                    KWFontColor = "#676767";
                    KWTabGradient1 = "Trasparent";
                    KWTabGradient = "Trasparent";
                    CurrentPageViewModel = PageViewModels[4];
                    fromWidth = 1100;
                }

                else if (_VisibleIDX == 5)
                {
                    MyPageColor = "Trasparent";
                    LoginColor = "Trasparent";
                    LogOutColor = "Trasparent";
                    TotalTabGradient = "Trasparent";
                    TotalTabGradient1 = "Trasparent";
                    NShopTabGradient = "Trasparent";
                    NShopTabGradient1 = "Trasparent";
                    AuctionTabGradient = "Trasparent";
                    AuctionTabGradient1 = "Trasparent";
                    GmarketTabGradient = "#FFeba903";
                    GmarketTabGradient1 = "#FF3b3d4c";
                    CoupangTabGradient = "Trasparent";
                    CoupangTabGradient1 = "Trasparent";
                    CoupangNewTabGradient = "Trasparent";
                    CoupangNewTabGradient1 = "Trasparent";
                    TotalBColor = "Transparent";
                    NShopBColor = "Transparent";
                    AuctionBColor = "Transparent";
                    GmarketBColor = "#D49902";
                    CoupangBColor = "Transparent";
                    CoupangNewBColor = "Transparent";
                    TotalFontColor = "#676767";
                    NShopFontColor = "#676767";
                    AuctionFontColor = "#676767";
                    GmarketFontColor = "White";
                    CoupangFontColor = "#676767";
                    CoupangNewFontColor = "#676767";
                    TotallImg = "/Resources/ico_tab01_off.png";
                    NShopImg = "/Resources/ico_tab02_off.png";
                    AuctionImg = "/Resources/ico_tab03_off.png";
                    GmarketImg = "/Resources/ico_tab04_on.png";
                    CoupangImg = "/Resources/ico_tab05_off.png";
                    CoupangNewImg = "/Resources/ico_tab06_off.png";
                    LoginVisible = "Visible";
                    LoginVisible1 = "Hidden";
                    KWColor = "Transparent";
                    KWFontColor = "#676767";
                    KWTabGradient1 = "Trasparent";
                    KWTabGradient = "Trasparent";
                    CurrentPageViewModel = PageViewModels[5];
                    fromWidth = 1100;
                }

                else if (_VisibleIDX == 6)
                {
                    MyPageColor = "Trasparent";
                    LoginColor = "Trasparent";
                    LogOutColor = "Trasparent";
                    TotalTabGradient = "Trasparent";
                    TotalTabGradient1 = "Trasparent";
                    NShopTabGradient = "Trasparent";
                    NShopTabGradient1 = "Trasparent";
                    AuctionTabGradient = "Trasparent";
                    AuctionTabGradient1 = "Trasparent";
                    GmarketTabGradient = "Trasparent";
                    GmarketTabGradient1 = "Trasparent";
                    CoupangTabGradient = "#FFeba903";
                    CoupangTabGradient1 = "#FF3b3d4c";
                    CoupangNewTabGradient = "Trasparent";
                    CoupangNewTabGradient1 = "Trasparent";
                    TotalBColor = "Transparent";
                    NShopBColor = "Transparent";
                    AuctionBColor = "Transparent";
                    GmarketBColor = "Transparent";
                    CoupangBColor = "#D49902";
                    CoupangNewBColor = "Transparent";
                    TotalFontColor = "#676767";
                    NShopFontColor = "#676767";
                    AuctionFontColor = "#676767";
                    GmarketFontColor = "#676767";
                    CoupangFontColor = "White";
                    CoupangNewFontColor = "#676767";
                    TotallImg = "/Resources/ico_tab01_off.png";
                    NShopImg = "/Resources/ico_tab02_off.png";
                    AuctionImg = "/Resources/ico_tab03_off.png";
                    GmarketImg = "/Resources/ico_tab04_off.png";
                    CoupangImg = "/Resources/ico_tab05_on.png";
                    CoupangNewImg = "/Resources/ico_tab06_off.png";
                    LoginVisible = "Visible";
                    LoginVisible1 = "Hidden";
                    KWColor = "Transparent";
                    KWFontColor = "#676767";
                    KWTabGradient1 = "Trasparent";
                    KWTabGradient = "Trasparent";
                    CurrentPageViewModel = PageViewModels[6];
                    fromWidth = 1100;
                }

                else if (_VisibleIDX == 7)
                {
                    MyPageColor = "Trasparent";
                    LoginColor = "Trasparent";
                    LogOutColor = "Trasparent";
                    TotalTabGradient = "Trasparent";
                    TotalTabGradient1 = "Trasparent";
                    NShopTabGradient = "Trasparent";
                    NShopTabGradient1 = "Trasparent";
                    AuctionTabGradient = "Trasparent";
                    AuctionTabGradient1 = "Trasparent";
                    GmarketTabGradient = "Trasparent";
                    GmarketTabGradient1 = "Trasparent";
                    CoupangTabGradient = "Trasparent";
                    CoupangTabGradient1 = "Trasparent";
                    CoupangNewTabGradient = "#FFeba903";
                    CoupangNewTabGradient1 = "#FF3b3d4c";
                    TotalBColor = "Transparent";
                    NShopBColor = "Transparent";
                    AuctionBColor = "Transparent";
                    GmarketBColor = "Transparent";
                    CoupangBColor = "Transparent";
                    CoupangNewBColor = "#D49902";
                    TotalFontColor = "#676767";
                    NShopFontColor = "#676767";
                    AuctionFontColor = "#676767";
                    GmarketFontColor = "#676767";
                    CoupangFontColor = "#676767";
                    CoupangNewFontColor = "White";
                    TotallImg = "/Resources/ico_tab01_off.png";
                    NShopImg = "/Resources/ico_tab02_off.png";
                    AuctionImg = "/Resources/ico_tab03_off.png";
                    GmarketImg = "/Resources/ico_tab04_off.png";
                    CoupangImg = "/Resources/ico_tab05_off.png";
                    CoupangNewImg = "/Resources/ico_tab06_on.png";
                    LoginVisible = "Visible";
                    LoginVisible1 = "Hidden";
                    KWColor = "Transparent";
                    KWFontColor = "#676767";
                    KWTabGradient1 = "Trasparent";
                    KWTabGradient = "Trasparent";
                    CurrentPageViewModel = PageViewModels[7];
                    fromWidth = 1100;
                }




                else if (_VisibleIDX == 8)
                {

                    MyPageColor = "Trasparent";
                    LoginColor = "#3b3d4c";
                    LogOutColor = "Trasparent";
                    TotalTabGradient = "Trasparent";
                    TotalTabGradient1 = "Trasparent";
                    NShopTabGradient = "Trasparent";
                    NShopTabGradient1 = "Trasparent";
                    AuctionTabGradient = "Trasparent";
                    AuctionTabGradient1 = "Trasparent";
                    GmarketTabGradient = "Trasparent";
                    GmarketTabGradient1 = "Trasparent";
                    CoupangTabGradient = "Trasparent";
                    CoupangTabGradient1 = "Trasparent";
                    CoupangNewTabGradient = "Trasparent";
                    CoupangNewTabGradient1 = "Trasparent";
                    TotalBColor = "Transparent";
                    NShopBColor = "Transparent";
                    AuctionBColor = "Transparent";
                    GmarketBColor = "Transparent";
                    CoupangBColor = "Transparent";
                    CoupangNewBColor = "Transparent";
                    TotalFontColor = "#676767";
                    NShopFontColor = "#676767";
                    AuctionFontColor = "#676767";
                    GmarketFontColor = "#676767";
                    CoupangFontColor = "#676767";
                    CoupangNewFontColor = "#676767";
                    TotallImg = "/Resources/ico_tab01_off.png";
                    NShopImg = "/Resources/ico_tab02_off.png";
                    AuctionImg = "/Resources/ico_tab03_off.png";
                    GmarketImg = "/Resources/ico_tab04_off.png";
                    CoupangImg = "/Resources/ico_tab05_off.png";
                    CoupangNewImg = "/Resources/ico_tab06_off.png";
                    KWColor = "Transparent";
                    KWFontColor = "#676767";
                    KWTabGradient1 = "Trasparent";
                    KWTabGradient = "Trasparent";
                    CurrentPageViewModel = PageViewModels[8];
                    // Runs on every switch to index 8, including NoticeCommand's direct
                    // assignment. NoticePageShow calls Init a second time for logged-in users.
                    NoticePageViewModel.Init();
                    fromWidth = 1100;
                }
                else if (_VisibleIDX == 9)
                {
                    MyPageColor = "Trasparent";
                    LoginColor = "Trasparent";
                    LogOutColor = "Trasparent";
                    TotalTabGradient = "Trasparent";
                    TotalTabGradient1 = "Trasparent";
                    NShopTabGradient = "Trasparent";
                    NShopTabGradient1 = "Trasparent";
                    AuctionTabGradient = "Trasparent";
                    AuctionTabGradient1 = "Trasparent";
                    GmarketTabGradient = "Trasparent";
                    GmarketTabGradient1 = "Trasparent";
                    CoupangTabGradient = "Trasparent";
                    CoupangTabGradient1 = "Trasparent";
                    CoupangNewTabGradient = "Trasparent";
                    CoupangNewTabGradient1 = "Trasparent";
                    TotalBColor = "Transparent";
                    NShopBColor = "Transparent";
                    AuctionBColor = "Transparent";
                    GmarketBColor = "Transparent";
                    CoupangBColor = "Transparent";
                    CoupangNewBColor = "Transparent";
                    TotalFontColor = "#676767";
                    NShopFontColor = "#676767";
                    AuctionFontColor = "#676767";
                    GmarketFontColor = "#676767";
                    CoupangFontColor = "#676767";
                    CoupangNewFontColor = "#676767";
                    TotallImg = "/Resources/ico_tab01_off.png";
                    NShopImg = "/Resources/ico_tab02_off.png";
                    AuctionImg = "/Resources/ico_tab03_off.png";
                    GmarketImg = "/Resources/ico_tab04_off.png";
                    CoupangImg = "/Resources/ico_tab05_off.png";
                    CoupangNewImg = "/Resources/ico_tab06_off.png";
                    KWColor = "Transparent";
                    KWFontColor = "#676767";
                    KWTabGradient1 = "Trasparent";
                    KWTabGradient = "Trasparent";
                    CurrentPageViewModel = PageViewModels[9];
                    fromWidth = 1100;
                }
                else if (_VisibleIDX == 10)
                {
                    CurrentPageViewModel = PageViewModels[10];
                    fromWidth = 1100;
                }
                else if (_VisibleIDX == 11)
                {
                    CurrentPageViewModel = PageViewModels[11];
                    fromWidth = 1100;
                }
                else if (_VisibleIDX == 12)
                {
                    CurrentPageViewModel = PageViewModels[12];
                    fromWidth = 1100;
                    // Called after the page has become current, on every switch to index 12,
                    // whichever method set the index.
                    PaymentViewModel.Init();
                }
                else if (_VisibleIDX == 13)
                {
                    CurrentPageViewModel = PageViewModels[13];
                    fromWidth = 1100;
                }
                else if (_VisibleIDX == 14)
                {
                    CurrentPageViewModel = PageViewModels[14];
                    fromWidth = 1100;
                }
                // The second collection runs after the new page and any Init call, so objects
                // dropped during the switch are included.
                GC.Collect();
                // Raised last, so any handler of VisibleIDX sees the page and all style properties
                // already updated.
                OnPropertyChanged("VisibleIDX");

               
            }
        }






        /// <summary>
        /// Visibility-style strings for the user info area. Nothing in this class changes them
        /// after their initial values.
        /// </summary>
        private string _UserInfo = "Hidden";
        public string UserInfo { get { return _UserInfo; } set { _UserInfo = value;OnPropertyChanged("UserInfo"); } }

        private string _UserInfo2 = "Visble";
        public string UserInfo2 { get { return _UserInfo2; } set { _UserInfo2 = value; OnPropertyChanged("UserInfo2"); } }


        /// <summary>
        /// Starts at 937, the same width LogOut gives the window. The constructor's VisibleIDX = 0
        /// already raises it to 1100, as every branch of that setter does.
        /// </summary>
        private double _fromWidth = 937;
        public double fromWidth { get { return _fromWidth; } set { _fromWidth = value; OnPropertyChanged("fromWidth"); } }




        /// <summary>
        /// Menu captions and a menu value. This class never changes them, so they keep these
        /// defaults unless another class assigns them.
        /// </summary>
        private string _MenuItem02 = "0";
        public string MenuItem02 { get { return _MenuItem02; } set { _MenuItem02 = value; OnPropertyChanged("MenuItem02"); } }

        private string _UserID;
        public string UserID { get { return _UserID; } set { _UserID = value; OnPropertyChanged("UserID"); } }

        private string _MenuText1 = "로그인";
        public string MenuText1 { get { return _MenuText1; } set { _MenuText1 = value;OnPropertyChanged("MenuText1"); } }

        private string _MenuText2 = "회원가입";
        public string MenuText2 { get { return _MenuText2; } set { _MenuText2 = value; OnPropertyChanged("MenuText2"); } }

        private string _MenuText3 = "공지사항";
        public string MenuText3 { get { return _MenuText3; } set { _MenuText3 = value; OnPropertyChanged("MenuText3"); } }


        /// <summary>
        /// Style values for an extra tab. This class sets only ExeBColor, in CoupangViewShow and
        /// CoupangNewShow, and never assigns the two gradients, so they stay null.
        /// </summary>
        private string _ExeTabGradient1;
        private string _ExeTabGradient;
        private Brush _ExeBColor;

        public string ExeTabGradient1 { get { return _ExeTabGradient1; } set { _ExeTabGradient1 = value; RaisePropertyChanged("ExeTabGradient1"); } }
        public string ExeTabGradient { get { return _ExeTabGradient; } set { _ExeTabGradient = value; RaisePropertyChanged("ExeTabGradient"); } }
        /// <summary>
        /// Unlike the tab colors, which are strings, this property holds a Brush object. Callers
        /// assign a new SolidColorBrush each time instead of a color name.
        /// </summary>
        public Brush ExeBColor { get { return _ExeBColor; } set { _ExeBColor = value; OnPropertyChanged("ExeBColor"); } }


        /// <summary>
        /// Starts empty. WindowResotre is the only writer and sets it to "Max" or "Normal".
        /// </summary>
        private string _WinState = string.Empty;

        public string WinState
        {
            get { return _WinState; }
            set
            {
                _WinState = value; OnPropertyChanged("WinState");
            }
        }

        /// <summary>
        /// Defaults to the program caption. VisibleIDX copies it into MyPageViewModel.UserName on
        /// every switch to index 1.
        /// </summary>
        private string _UserName = "오픈마켓 프로그램";
        public string UserName { get { return _UserName; } set { _UserName = value;OnPropertyChanged("UserName"); } }

        private string _Userlabelbar = "에";
        public string Userlabelbar { get { return _Userlabelbar; } set { _Userlabelbar = value; OnPropertyChanged("Userlabelbar"); } }

        /// <summary>
        /// GetNotice fills NoticeText from the getNotice5 response, while the constructor fills
        /// Notice from the first board item. The two are set independently and can differ.
        /// </summary>
        private string _NoticeText;
        public string NoticeText { get { return _NoticeText; } set { _NoticeText = value; OnPropertyChanged("NoticeText"); } }

        /// <summary>
        /// Hide, IDX, IDX1, Span and Span1 form one layout state that HideGrid toggles together. In
        /// the default "Visible" state IDX is "1", IDX1 "0", Span "1" and Span1 "2", and hiding
        /// swaps each pair.
        /// </summary>
        private string _Hide = "Visible";
        public string Hide { get { return _Hide; } set { _Hide = value; RaisePropertyChanged("Hide"); } }

        private string _LoginVisible1 = "Visible";
        public string LoginVisible1 { get { return _LoginVisible1; } set { _LoginVisible1 = value; RaisePropertyChanged("LoginVisible1"); } }

        private string _LoginVisible = "Hidden";
        public string LoginVisible { get { return _LoginVisible; } set { _LoginVisible = value; RaisePropertyChanged("LoginVisible"); } }

        /// <summary>
        /// Grid positions are kept as strings, so a binding has to convert them. HideGrid only ever
        /// writes "0" or "1" here.
        /// </summary>
        private string _IDX = "1";
        public string IDX { get { return _IDX; } set { _IDX = value; RaisePropertyChanged("IDX"); } }

        private string _IDX1 = "0";
        public string IDX1 { get { return _IDX1; } set { _IDX1 = value; RaisePropertyChanged("IDX1"); } }

        private string _Span = "1";
        public string Span { get { return _Span; } set { _Span = value; RaisePropertyChanged("Span"); } }

        private string _Span1 = "2";
        public string Span1 { get { return _Span1; } set { _Span1 = value; RaisePropertyChanged("Span1"); } }


        #region 로그인 버튼 관련
        /// <summary>
        /// Initial values for the login buttons and tab styling. The constructor's VisibleIDX = 0
        /// overwrites most of them with the index 0 values.
        /// </summary>
        private string _LoginState = " 로그인";
        private string _UserId = "";
        private string _MyPageColor = "Tranparent";
        private string _LoginColor = "Tranparent";
        private string _LogOutColor = "Tranparent";

        private string _KWColor = "Tranparent";

        private string _TotalBColor = "Tranparent";
        private string _NShopBColor = "Tranparent";
        private string _AuctionBColor = "Tranparent";
        private string _GmarketBColor = "Tranparent";
        private string _CoupangBColor = "Tranparent";
        private string _CoupangNewBColor = "Tranparent";

        private string _TotalFontColor = "#676767";
        private string _NShopFontColor = "#676767";
        private string _AuctionFontColor = "#676767";
        private string _GmarketFontColor = "#676767";
        private string _CoupangFontColor = "#676767";
        private string _CoupangNewFontColor = "#676767";

        private string _KWFontColor = "#676767";

        /// <summary>
        /// The tab images follow the pattern ico_tabNN_off or ico_tabNN_on, with NN from 01 to 06
        /// in the order Total, NShop, Auction, Gmarket, Coupang, CoupangNew. Each of indexes 2 to 7
        /// switches exactly one of them to _on.
        /// </summary>
        private string _TotallImg = "/Resources/ico_tab01_off.png";
        private string _NShopImg = "/Resources/ico_tab02_off.png";
        private string _AuctionImg = "/Resources/ico_tab03_off.png";
        private string _GmarketImg = "/Resources/ico_tab04_off.png";
        private string _CoupangImg = "/Resources/ico_tab05_off.png";
        private string _CoupangNewImg = "/Resources/ico_tab06_off.png";



        /// <summary>
        /// The gradient fields start null, so bindings read null until the constructor's first
        /// VisibleIDX assignment fills them.
        /// </summary>
        private string _TotalTabGradient;
        private string _TotalTabGradient1;
        private string _NShopTabGradient;
        private string _NShopTabGradient1;
        private string _AuctionTabGradient;
        private string _AuctionTabGradient1;
        private string _GmarketTabGradient;
        private string _GmarketTabGradient1;
        private string _CoupangTabGradient;
        private string _CoupangTabGradient1;
        private string _CoupangNewTabGradient;
        private string _CoupangNewTabGradient1;

        private string _KWTabGradient;
        private string _KWTabGradient1;
        /// <summary>
        /// LoginState holds the login text after index 0 or LogOut, and the logout text after index
        /// 1. Every other index leaves it unchanged.
        /// </summary>
        public string LoginState
        {
            get { return _LoginState; }
            set { _LoginState = value; RaisePropertyChanged("LoginState"); }
        }
        public string UserId
        {
            get { return _UserId; }
            set { _UserId = value; RaisePropertyChanged("UserId"); }
        }
        public string MyPageColor
        {
            get { return _MyPageColor; }
            set { _MyPageColor = value; RaisePropertyChanged("MyPageColor"); }
        }
        public string LoginColor
        {
            get { return _LoginColor; }
            set { _LoginColor = value; RaisePropertyChanged("LoginColor"); }
        }
        public string LogOutColor
        {
            get { return _LogOutColor; }
            set { _LogOutColor = value; RaisePropertyChanged("LogOutColor"); }
        }


        /// <summary>
        /// Each tab has a pair of gradient stops. The selected tab gets FFeba903 and FF3b3d4c, and
        /// every other tab gets the unselected value in both.
        /// </summary>
        public string TotalTabGradient
        {
            get { return _TotalTabGradient; }
            set { _TotalTabGradient = value; RaisePropertyChanged("TotalTabGradient"); }
        }
        public string TotalTabGradient1
        {
            get { return _TotalTabGradient1; }
            set { _TotalTabGradient1 = value; RaisePropertyChanged("TotalTabGradient1"); }
        }
        public string NShopTabGradient
        {
            get { return _NShopTabGradient; }
            set { _NShopTabGradient = value; RaisePropertyChanged("NShopTabGradient"); }
        }
        public string NShopTabGradient1
        {
            get { return _NShopTabGradient1; }
            set { _NShopTabGradient1 = value; RaisePropertyChanged("NShopTabGradient1"); }
        }
        public string AuctionTabGradient
        {
            get { return _AuctionTabGradient; }
            set { _AuctionTabGradient = value; RaisePropertyChanged("AuctionTabGradient"); }
        }
        public string AuctionTabGradient1
        {
            get { return _AuctionTabGradient1; }
            set { _AuctionTabGradient1 = value; RaisePropertyChanged("AuctionTabGradient1"); }
        }
        public string GmarketTabGradient
        {
            get { return _GmarketTabGradient; }
            set { _GmarketTabGradient = value; RaisePropertyChanged("GmarketTabGradient"); }
        }
        public string GmarketTabGradient1
        {
            get { return _GmarketTabGradient1; }
            set { _GmarketTabGradient1 = value; RaisePropertyChanged("GmarketTabGradient1"); }
        }
        public string CoupangTabGradient
        {
            get { return _CoupangTabGradient; }
            set { _CoupangTabGradient = value; RaisePropertyChanged("CoupangTabGradient"); }
        }
        public string CoupangTabGradient1
        {
            get { return _CoupangTabGradient1; }
            set { _CoupangTabGradient1 = value; RaisePropertyChanged("CoupangTabGradient1"); }
        }
        public string CoupangNewTabGradient
        {
            get { return _CoupangNewTabGradient; }
            set { _CoupangNewTabGradient = value; RaisePropertyChanged("CoupangNewTabGradient"); }
        }
        public string CoupangNewTabGradient1
        {
            get { return _CoupangNewTabGradient1; }
            set { _CoupangNewTabGradient1 = value; RaisePropertyChanged("CoupangNewTabGradient1"); }
        }

        public string KWTabGradient
        {
            get { return _KWTabGradient; }
            set { _KWTabGradient = value; RaisePropertyChanged("KWTabGradient"); }
        }
        public string KWTabGradient1
        {
            get { return _KWTabGradient1; }
            set { _KWTabGradient1 = value; RaisePropertyChanged("KWTabGradient1"); }
        }


        public string KWColor
        {
            get { return _KWColor; }
            set { _KWColor = value; RaisePropertyChanged("KWColor"); }
        }


        /// <summary>
        /// The background strings use D49902 for the selected tab. The unselected tabs get
        /// "Transparent" here, a different string from the one the gradients use.
        /// </summary>
        public string TotalBColor
        {
            get { return _TotalBColor; }
            set { _TotalBColor = value; RaisePropertyChanged("TotalBColor"); }
        }
        public string NShopBColor
        {
            get { return _NShopBColor; }
            set { _NShopBColor = value; RaisePropertyChanged("NShopBColor"); }
        }
        public string AuctionBColor
        {
            get { return _AuctionBColor; }
            set { _AuctionBColor = value; RaisePropertyChanged("AuctionBColor"); }
        }
        public string GmarketBColor
        {
            get { return _GmarketBColor; }
            set { _GmarketBColor = value; RaisePropertyChanged("GmarketBColor"); }
        }
        public string CoupangBColor
        {
            get { return _CoupangBColor; }
            set { _CoupangBColor = value; RaisePropertyChanged("CoupangBColor"); }
        }
        public string CoupangNewBColor
        {
            get { return _CoupangNewBColor; }
            set { _CoupangNewBColor = value; RaisePropertyChanged("CoupangNewBColor"); }
        }

        /// <summary>
        /// Font colors are "White" for the selected tab and 676767 for all others.
        /// </summary>
        public string TotalFontColor
        {
            get { return _TotalFontColor; }
            set { _TotalFontColor = value; RaisePropertyChanged("TotalFontColor"); }
        }
        public string NShopFontColor
        {
            get { return _NShopFontColor; }
            set { _NShopFontColor = value; RaisePropertyChanged("NShopFontColor"); }
        }
        public string AuctionFontColor
        {
            get { return _AuctionFontColor; }
            set { _AuctionFontColor = value; RaisePropertyChanged("AuctionFontColor"); }
        }
        public string GmarketFontColor
        {
            get { return _GmarketFontColor; }
            set { _GmarketFontColor = value; RaisePropertyChanged("GmarketFontColor"); }
        }
        public string CoupangFontColor
        {
            get { return _CoupangFontColor; }
            set { _CoupangFontColor = value; RaisePropertyChanged("CoupangFontColor"); }
        }
        public string CoupangNewFontColor
        {
            get { return _CoupangNewFontColor; }
            set { _CoupangNewFontColor = value; RaisePropertyChanged("CoupangNewFontColor"); }
        }

        public string KWFontColor
        {
            get { return _KWFontColor; }
            set { _KWFontColor = value; RaisePropertyChanged("KWFontColor"); }
        }

        /// <summary>
        /// The image paths are app resource paths. Swapping _off for _on is the only image change
        /// the setter makes.
        /// </summary>
        public string TotallImg
        {
            get { return _TotallImg; }
            set { _TotallImg = value; RaisePropertyChanged("TotallImg"); }
        }
        public string NShopImg
        {
            get { return _NShopImg; }
            set { _NShopImg = value; RaisePropertyChanged("NShopImg"); }
        }
        public string AuctionImg
        {
            get { return _AuctionImg; }
            set { _AuctionImg = value; RaisePropertyChanged("AuctionImg"); }
        }
        public string GmarketImg
        {
            get { return _GmarketImg; }
            set { _GmarketImg = value; RaisePropertyChanged("GmarketImg"); }
        }
        public string CoupangImg
        {
            get { return _CoupangImg; }
            set { _CoupangImg = value; RaisePropertyChanged("CoupangImg"); }
        }
        public string CoupangNewImg
        {
            get { return _CoupangNewImg; }
            set { _CoupangNewImg = value; RaisePropertyChanged("CoupangNewImg"); }
        }

        #endregion

        /// <summary>
        /// margin is "6" while the window is maximized and "0" after a restore. WindowResotre and
        /// ChangeSize are its only writers.
        /// </summary>
        private string _margin = "0";
        public string margin { get { return _margin; } set { _margin = value; RaisePropertyChanged("margin"); } }

        /// <summary>
        /// HideGrid computes the start and end widths stored here. The defaults, 932 and 1100,
        /// differ by the same 168 that HideGrid subtracts from ActualWidth.
        /// </summary>
        private string _FromWidth = "932";
        public string FromWidth { get { return _FromWidth; } set { _FromWidth = value; RaisePropertyChanged("FromWidth"); } }

        private string _ToWidth = "1100";
        public string ToWidth { get { return _ToWidth; } set { _ToWidth = value; RaisePropertyChanged("ToWidth"); } }



        #endregion

        #region ViewModel

        /// <summary>
        /// The constructor sets each of these properties inside its matching Add call, so each
        /// property points at the same instance as its slot in PageViewModels.
        /// </summary>
        public 오픈마켓판매자수집기.ViewModel.LoginViewModel LoginViewModel { get; set; } = null;
        public 오픈마켓판매자수집기.ViewModel.MyPageViewModel MyPageViewModel { get; set; } = null;
        public 오픈마켓판매자수집기.ViewModel.TotalCollectionViewModel TotalCollectionViewModel { get; set; } = null;
        public 오픈마켓판매자수집기.ViewModel.NShopViewModel NShopViewModel { get; set; } = null;
        public 오픈마켓판매자수집기.ViewModel.AuctionViewModel AuctionViewModel { get; set; } = null;
        public 오픈마켓판매자수집기.ViewModel.GmarketViewModel GmarketViewModel { get; set; } = null;
        public 오픈마켓판매자수집기.ViewModel.CoupangViewModel CoupangViewModel { get; set; } = null;
        public 오픈마켓판매자수집기.ViewModel.CoupangNewViewModel CoupangNewViewModel { get; set; } = null;
        public 오픈마켓판매자수집기.ViewModel.NoticePageViewModel NoticePageViewModel { get; set; } = null;
        public 오픈마켓판매자수집기.ViewModel.RegisterViewModel RegisterViewModel { get; set; } = null;
        public 오픈마켓판매자수집기.ViewModel.Register1ViewModel Register1ViewModel { get; set; } = null;
        public 오픈마켓판매자수집기.ViewModel.LoadingViewModel LoadingViewModel { get; set; } = null;
        public 오픈마켓판매자수집기.ViewModel.PwdSearchViewModel PwdSearchViewModel { get; set; } = null;
        public 오픈마켓판매자수집기.ViewModel.SignOKViewModel SignOKViewModel { get; set; } = null;
        public 오픈마켓판매자수집기.ViewModel.PaymentViewModel PaymentViewModel { get; set; } = null;
        #endregion

        /// <summary>
        /// The order of steps matters. Settings are read, the page list is built, two API calls
        /// fill bank and notice data, and only then is VisibleIDX set, because its setter indexes
        /// PageViewModels and calls LoginViewModel.Initialize. GetNotice runs last and is not
        /// wrapped, so an exception it throws propagates out of the constructor.
        /// </summary>
        public MainWindowModel()
        {
            #region 프로그램 설정 파일 읽기
            // Environment and registry settings are read before any page view model is created.
            Module_Main.ReadEnvironmentInfo();
            Module_Registry.ClassesReadRegKey();
            #endregion
            // The Add order defines the positions used by VisibleIDX. Register1ViewModel goes in
            // at 13, after PaymentViewModel at 12, which differs from the order of the property
            // declarations above.
            PageViewModels.Add(LoginViewModel = new 오픈마켓판매자수집기.ViewModel.LoginViewModel(this));
            PageViewModels.Add(MyPageViewModel = new 오픈마켓판매자수집기.ViewModel.MyPageViewModel(this));
            PageViewModels.Add(TotalCollectionViewModel = new 오픈마켓판매자수집기.ViewModel.TotalCollectionViewModel(this));
            PageViewModels.Add(NShopViewModel = new 오픈마켓판매자수집기.ViewModel.NShopViewModel(this));
            PageViewModels.Add(AuctionViewModel = new 오픈마켓판매자수집기.ViewModel.AuctionViewModel(this));
            PageViewModels.Add(GmarketViewModel = new 오픈마켓판매자수집기.ViewModel.GmarketViewModel(this));
            PageViewModels.Add(CoupangViewModel = new 오픈마켓판매자수집기.ViewModel.CoupangViewModel(this));
            PageViewModels.Add(CoupangNewViewModel = new 오픈마켓판매자수집기.ViewModel.CoupangNewViewModel(this));
            PageViewModels.Add(NoticePageViewModel = new 오픈마켓판매자수집기.ViewModel.NoticePageViewModel(this));
            PageViewModels.Add(RegisterViewModel = new 오픈마켓판매자수집기.ViewModel.RegisterViewModel(this));
            // LoadingViewModel is the only page built without a reference to this model.
            PageViewModels.Add(LoadingViewModel = new 오픈마켓판매자수집기.ViewModel.LoadingViewModel());
            PageViewModels.Add(PwdSearchViewModel = new 오픈마켓판매자수집기.ViewModel.PwdSearchViewModel(this));
            PageViewModels.Add(PaymentViewModel = new 오픈마켓판매자수집기.ViewModel.PaymentViewModel(this));
            PageViewModels.Add(Register1ViewModel = new 오픈마켓판매자수집기.ViewModel.Register1ViewModel(this));
            PageViewModels.Add(SignOKViewModel = new 오픈마켓판매자수집기.ViewModel.SignOKViewModel(this));


            #region 입금계좌 정보 조회
            // When msg is null, Module_Main.bankInformation is left as it was. When resultData is
            // not a BankInformation, the as-cast stores null. GotoKakaoCommand later reads
            // bankInformation.qr.
            RepData msg = ApiHelper.GetBankInfo();
            if (msg != null)
            {
                Module_Main.bankInformation = msg.resultData as BankInformation;
            }



            // Only the first item's b_title is kept. A null reply, resultData of another type or
            // an empty list all leave Notice null.
            RepData msg1 = ApiHelper.GetBoardItemDataList1();
            if (msg1 != null)
            {
                var datas = msg1.resultData as List<BoardItemData>;
                if (datas != null && datas.Count > 0)
                    Notice = datas[0].b_title;
                
            }
            #endregion






            // The first assignment that runs the setter. It shows LoginViewModel and applies the
            // logged-out tab styles.
            VisibleIDX = 0;
            GetNotice();
        }

        #region 프로퍼티(1)


        private string _DDay = "D-0";

        public string DDay
        {
            get { return _DDay; }
            set
            {
                _DDay = value;
                RaisePropertyChanged("DDay");
            }
        }

        private string _Notice;

        public string Notice
        {
            get { return _Notice; }
            set
            {
                _Notice = value;
                RaisePropertyChanged("Notice");
            }
        }

        #endregion

        #region 프로퍼티(2)

        /// <summary>
        /// Handler behind HideCommand. It ignores the toggle while index 10, the LoadingViewModel
        /// page, is shown.
        /// </summary>
        public void HideGridbtn()
        {
            if (VisibleIDX == 10) return;

            HideGrid();
        }
        /// <summary>
        /// Toggles on the Hide string. Any value other than "Visible" counts as hidden, so the next
        /// call shows the panel again. For example, with an ActualWidth of 1100, hiding sets
        /// FromWidth "1100" and ToWidth "932", and showing again sets FromWidth "932" and ToWidth
        /// "1100".
        /// </summary>
        public void HideGrid()
        {
            if (Hide == "Visible")
            {
                Hide = "Hidden";
                IDX = "0";
                IDX1 = "1";
                Span = "2";
                Span1 = "1";
                // Module_Main._MainWindow must already be set. The widths come from ActualWidth at
                // the moment of the call and are formatted by double.ToString under the current
                // culture.
                FromWidth = Module_Main._MainWindow.ActualWidth.ToString();
                ToWidth = (Module_Main._MainWindow.ActualWidth - 168).ToString();
            }
            else
            {
                Hide = "Visible";
                IDX = "1";
                IDX1 = "0";
                Span = "1";
                Span1 = "2";
                FromWidth = (Module_Main._MainWindow.ActualWidth - 168).ToString();
                ToWidth = Module_Main._MainWindow.ActualWidth.ToString();
            }
        }
        #endregion


        #region 메서드

        /// <summary>
        /// Fetches the latest notice title and link for the notice bar. A missing "result" field
        /// ends in an exception from Equals, because the call is not inside the try. A "Y" result
        /// with no data item is swallowed, which leaves NoticeText and noticeUrl as they were.
        /// </summary>
        public void GetNotice()
        {

            // The request body is built by string concatenation. string.Format gets no
            // placeholders, so it returns the string unchanged.
            var json1 = WebControllor.ServerSender("http://market.example/lib/control.siso", string.Format("dbControl=getNotice5&CONNECTCODE=PC&siteUrl=market.example&CLASS=" + Classname));
            if (((string)json1["result"]).Equals("Y"))
            {
                try
                {
                    NoticeText = (string)json1["data"][0]["b_title"];
                    noticeUrl = (string)json1["data"][0]["href"];
                }
                catch { }
            }
        }

        /// <summary>
        /// Static and shared by all instances. Only GetNotice sets it and only Noticelink reads it.
        /// While it holds "", OpenWebLink ignores it.
        /// </summary>
        public static string noticeUrl = "";





        #region 페이지 전환
        /// <summary>
        /// A page that is not yet in the list is appended after position 14 and then shown.
        /// VisibleIDX is not updated, so afterwards it can name a different page than the one
        /// displayed.
        /// </summary>
        public void ChangeViewModel(IPageViewModel viewModel)
        {
            if (!PageViewModels.Contains(viewModel))
                PageViewModels.Add(viewModel);

            // For interface-typed values, == compares references, so this returns the same
            // instance that was just checked or added.
            CurrentPageViewModel = PageViewModels.FirstOrDefault(vm => vm == viewModel);
        }
        #endregion
        #region 클릭 함수
        /// <summary>
        /// Module_Main.Hello_Id must not be null, because Trim is called on it. A blank or
        /// whitespace-only id shows the login-required message and stops. If IsthrWorking reports
        /// true, only a debug line is written and the page does not change.
        /// </summary>
        public void TotalCollectionViewShow()
        {
            if (string.IsNullOrEmpty(Module_Main.Hello_Id.Trim()))
            {
                Module_Main.ShowMessageBox(null, "로그인 후 이용해주시기 바랍니다.");
                return;
            }

            if (Module_Main.IsthrWorking())
            {
                System.Diagnostics.Debug.WriteLine(Module_Main._MainWindow.Name);
                return;
            }
            VisibleIDX = 2;


            // The window is widened only when it is narrower than 1100. A width of 937 becomes
            // 1100, while 1280 stays 1280.
            if (Module_Main._MainWindow.Width < 1100)
            {
                Module_Main._MainWindow.Width = 1100;
            }
            // MinWidth stays at 1100 until MyPage, NoticePageShow, PaymentShow, Register1Show,
            // SignOKShow or LogOut lowers it back to 937.
            Module_Main._MainWindow.MinWidth = 1100;
        }



        /// <summary>
        /// Applies the same login and busy checks as TotalCollectionViewShow, for index 3. When
        /// busy, the debug line prints CurrentPageViewModel.Name instead of the window name.
        /// </summary>
        public void NShopViewShow()
        {
            if (string.IsNullOrEmpty(Module_Main.Hello_Id.Trim()))
            {
                Module_Main.ShowMessageBox(null, "로그인 후 이용해주시기 바랍니다.");
                return;
            }

            if (Module_Main.IsthrWorking())
            {
                System.Diagnostics.Debug.WriteLine(CurrentPageViewModel.Name);
                return;
            }
            VisibleIDX = 3;

            if (Module_Main._MainWindow.Width < 1100)
            {
                Module_Main._MainWindow.Width = 1100;
            }
            Module_Main._MainWindow.MinWidth = 1100;
        }

        /// <summary>
        /// Applies the same checks for index 4, but a busy state returns without any debug output.
        /// </summary>
        public void AuctionViewShow()
        {
            if (string.IsNullOrEmpty(Module_Main.Hello_Id.Trim()))
            {
                Module_Main.ShowMessageBox(null, "로그인 후 이용해주시기 바랍니다.");
                return;
            }

            if (Module_Main.IsthrWorking())
                return;
            VisibleIDX = 4;

            if (Module_Main._MainWindow.Width < 1100)
            {
                Module_Main._MainWindow.Width = 1100;
            }
            Module_Main._MainWindow.MinWidth = 1100;
        }

        /// <summary>
        /// Applies the same checks and width rule for index 5.
        /// </summary>
        public void GmarketViewShow()
        {
            if (string.IsNullOrEmpty(Module_Main.Hello_Id.Trim()))
            {
                Module_Main.ShowMessageBox(null, "로그인 후 이용해주시기 바랍니다.");
                return;
            }

            if (Module_Main.IsthrWorking())
                return;
            VisibleIDX = 5;

            if (Module_Main._MainWindow.Width < 1100)
            {
                Module_Main._MainWindow.Width = 1100;
            }
            Module_Main._MainWindow.MinWidth = 1100;
        }

        /// <summary>
        /// ExeBColor is set to RGB 255, 169, 3 before the login check, so it changes even when the
        /// method returns early. The rest matches the other tab methods, for index 6.
        /// </summary>
        public void CoupangViewShow()
        {
            ExeBColor = new SolidColorBrush(Color.FromRgb(255, 169, 3));
            if (string.IsNullOrEmpty(Module_Main.Hello_Id.Trim()))
            {
                Module_Main.ShowMessageBox(null, "로그인 후 이용해주시기 바랍니다.");
                return;
            }

            if (Module_Main.IsthrWorking())
                return;
            VisibleIDX = 6;

            if (Module_Main._MainWindow.Width < 1100)
            {
                Module_Main._MainWindow.Width = 1100;
            }
            Module_Main._MainWindow.MinWidth = 1100;
        }

        /// <summary>
        /// Same as CoupangViewShow, including the early brush change, but for index 7.
        /// </summary>
        public void CoupangNewShow()
        {
            ExeBColor = new SolidColorBrush(Color.FromRgb(255, 169, 3));
            if (string.IsNullOrEmpty(Module_Main.Hello_Id.Trim()))
            {
                Module_Main.ShowMessageBox(null, "로그인 후 이용해주시기 바랍니다.");
                return;
            }

            if (Module_Main.IsthrWorking())
                return;
            VisibleIDX = 7;

            if (Module_Main._MainWindow.Width < 1100)
            {
                Module_Main._MainWindow.Width = 1100;
            }
            Module_Main._MainWindow.MinWidth = 1100;
        }

        /// <summary>
        /// Both branches switch to index 8. Hello_Id is compared with string.Empty exactly, so a
        /// null id takes the logged-in branch. That branch calls Init again after the setter
        /// already did, widens the window to 1100 and lowers MinWidth to 937.
        /// </summary>
        public void NoticePageShow()
        {
            if (Module_Main.Hello_Id == string.Empty)
            {

                VisibleIDX = 8;
            }
            else
            {
                VisibleIDX = 8;
                NoticePageViewModel.Init();

                if (Module_Main._MainWindow.Width < 1100)
                {
                    Module_Main._MainWindow.Width = 1100;
                }
                Module_Main._MainWindow.MinWidth = 937;
            }
        }

        /// <summary>
        /// Switches to index 12, which by constructor order is the payment page.
        /// PaymentViewModel.Init runs only for logged-in users.
        /// </summary>
        public void PaymentShow()
        {
            if (Module_Main.Hello_Id == string.Empty)
            {
                VisibleIDX = 12;
            }
            else
            {
                // The setter already ran PaymentViewModel.Init for index 12 in both branches, so
                // here it runs a second time.
                VisibleIDX = 12;
                PaymentViewModel.Init();
                if (Module_Main._MainWindow.Width < 1100)
                {
                    Module_Main._MainWindow.Width = 1100;
                }
                Module_Main._MainWindow.MinWidth = 937;
            }
        }

        /// <summary>
        /// Index 13 is the terms (register1) page in the constructor's order.
        /// </summary>
        public void Register1Show()
        {
            // Only the window sizing depends on login here. The page switch is the same in both
            // branches and has no Init call.
            if (Module_Main.Hello_Id == string.Empty)
            {
                VisibleIDX = 13;
            }
            else
            {
                VisibleIDX = 13;
                if (Module_Main._MainWindow.Width < 1100)
                {
                    Module_Main._MainWindow.Width = 1100;
                }
                Module_Main._MainWindow.MinWidth = 937;
            }
        }
        /// <summary>
        /// Index 14 is the sign-up-done page in the constructor's order.
        /// </summary>
        public void SignOKShow()
        {
            // Same structure as Register1Show, for index 14.
            if (Module_Main.Hello_Id == string.Empty)
            {
                VisibleIDX = 14;
            }
            else
            {
                VisibleIDX = 14;
                if (Module_Main._MainWindow.Width < 1100)
                {
                    Module_Main._MainWindow.Width = 1100;
                }
                Module_Main._MainWindow.MinWidth = 937;
            }
        }


        /// <summary>
        /// 로그아웃 클릭 함수
        /// </summary>
        public void LogOut()
        {
            // The dialog's answer is read from the shared Module_Main.MessageBox flag right after
            // ShowMessageBoxYesNo returns. The confirmed path sets the flag back to false at its
            // end, while a declined answer leaves it as the dialog set it.
            if (Module_Main.IsLogin)
            {
                Module_Main.ShowMessageBoxYesNo(null, "정말로 로그아웃 하시겠습니까?");

                if (Module_Main.MessageBox)
                {
                    //스레드 종료
                    if (Module_Main.Tab1_thr != null && Module_Main.Tab1_thr.IsAlive)
                        Module_Main.Tab1_thr.Abort();

                    if (Module_Main.Tab2_thr != null && Module_Main.Tab2_thr.IsAlive)
                        Module_Main.Tab2_thr.Abort();

                    if (Module_Main.Tab3_thr != null && Module_Main.Tab3_thr.IsAlive)
                        Module_Main.Tab3_thr.Abort();

                    if (Module_Main.Tab4_thr != null && Module_Main.Tab4_thr.IsAlive)
                        Module_Main.Tab4_thr.Abort();

                    if (Module_Main.Tab5_thr != null && Module_Main.Tab5_thr.IsAlive)
                        Module_Main.Tab5_thr.Abort();

                    if (Module_Main.Tab6_thr != null && Module_Main.Tab6_thr.IsAlive)
                        Module_Main.Tab6_thr.Abort();
                    #region 초기화

                    // The six collector view models are reset the same way after the aborts:
                    // StoreList, PageList and Allstores are emptied, ChartColumnWidth and
                    // TotalSearchCount go to "0", and SearchStateText is cleared.
                    TotalCollectionViewModel.StoreList.Clear();
                    TotalCollectionViewModel.ChartColumnWidth = "0";
                    TotalCollectionViewModel.PageList.Clear();
                    TotalCollectionViewModel.Allstores.Clear();
                    TotalCollectionViewModel.SearchStateText = string.Empty;
                    TotalCollectionViewModel.TotalSearchCount = "0";

                    NShopViewModel.StoreList.Clear();
                    NShopViewModel.ChartColumnWidth = "0";
                    NShopViewModel.PageList.Clear();
                    NShopViewModel.Allstores.Clear();
                    NShopViewModel.SearchStateText = string.Empty;
                    NShopViewModel.TotalSearchCount = "0";

                    AuctionViewModel.StoreList.Clear();
                    AuctionViewModel.ChartColumnWidth = "0";
                    AuctionViewModel.PageList.Clear();
                    AuctionViewModel.Allstores.Clear();
                    AuctionViewModel.SearchStateText = string.Empty;
                    AuctionViewModel.TotalSearchCount = "0";

                    GmarketViewModel.StoreList.Clear();
                    GmarketViewModel.ChartColumnWidth = "0";
                    GmarketViewModel.PageList.Clear();
                    GmarketViewModel.Allstores.Clear();
                    GmarketViewModel.SearchStateText = string.Empty;
                    GmarketViewModel.TotalSearchCount = "0";

                    CoupangViewModel.StoreList.Clear();
                    CoupangViewModel.ChartColumnWidth = "0";
                    CoupangViewModel.PageList.Clear();
                    CoupangViewModel.Allstores.Clear();
                    CoupangViewModel.SearchStateText = string.Empty;
                    CoupangViewModel.TotalSearchCount = "0";

                    CoupangNewViewModel.StoreList.Clear();
                    CoupangNewViewModel.ChartColumnWidth = "0";
                    CoupangNewViewModel.PageList.Clear();
                    CoupangNewViewModel.Allstores.Clear();
                    CoupangNewViewModel.SearchStateText = string.Empty;
                    CoupangNewViewModel.TotalSearchCount = "0";

                    // With AutoLogin on, the saved user id is kept and only the password is
                    // cleared. Otherwise both fields are cleared.
                    if (Module_Main.EnvironmentInfo.AutoLogin)
                    {
                        LoginViewModel.UserPW = "";
                    }
                    else
                    {
                        LoginViewModel.UserID = "";
                        LoginViewModel.UserPW = "";
                    }

                    // VisibleIDX = 0 already applies the same style values listed below. They are
                    // assigned again after Module_Main.Hello_Id has been cleared.
                    VisibleIDX = 0;
                    Module_Main.Hello_Id = "";
                    LoginState = " 로그인";
                    MyPageColor = "Trasparent";
                    LoginColor = "Trasparent";
                    LogOutColor = "#3b3d4c";
                    TotalTabGradient = "Trasparent";
                    TotalTabGradient1 = "Trasparent";
                    NShopTabGradient = "Trasparent";
                    NShopTabGradient1 = "Trasparent";
                    AuctionTabGradient = "Trasparent";
                    AuctionTabGradient1 = "Trasparent";
                    GmarketTabGradient = "Trasparent";
                    GmarketTabGradient1 = "Trasparent";
                    CoupangTabGradient = "Trasparent";
                    CoupangTabGradient1 = "Trasparent";
                    CoupangNewTabGradient = "Trasparent";
                    CoupangNewTabGradient1 = "Trasparent";
                    TotalBColor = "Transparent";
                    NShopBColor = "Transparent";
                    AuctionBColor = "Transparent";
                    GmarketBColor = "Transparent";
                    CoupangBColor = "Transparent";
                    CoupangNewBColor = "Transparent";
                    TotalFontColor = "#676767";
                    NShopFontColor = "#676767";
                    AuctionFontColor = "#676767";
                    GmarketFontColor = "#676767";
                    CoupangFontColor = "#676767";
                    CoupangNewFontColor = "#676767";
                    TotallImg = "/Resources/ico_tab01_off.png";
                    NShopImg = "/Resources/ico_tab02_off.png";
                    AuctionImg = "/Resources/ico_tab03_off.png";
                    GmarketImg = "/Resources/ico_tab04_off.png";
                    CoupangImg = "/Resources/ico_tab05_off.png";
                    CoupangNewImg = "/Resources/ico_tab06_off.png";
                    LoginVisible = "Hidden";
                    LoginVisible1 = "Visible";
                    KWColor = "Transparent";
                    KWFontColor = "#676767";
                    KWTabGradient1 = "Trasparent";
                    KWTabGradient = "Trasparent";
                    #endregion

                    // IsLogin is cleared only after the page and styles are reset. Both the window
                    // width and MinWidth then return to 937.
                    Module_Main.IsLogin = false;
                    Module_Main._MainWindow.Width = 937;
                    Module_Main._MainWindow.MinWidth = 937;
                    Module_Main.MessageBox = false;
                }

            }

            else
            {
                // When not logged in, no dialog appears. The method only shows the login page and
                // resets the styles, without touching threads, page data or window size.
                VisibleIDX = 0;
                LoginState = " 로그인";
                MyPageColor = "Trasparent";
                LoginColor = "Trasparent";
                LogOutColor = "#3b3d4c";
                TotalTabGradient = "Trasparent";
                TotalTabGradient1 = "Trasparent";
                NShopTabGradient = "Trasparent";
                NShopTabGradient1 = "Trasparent";
                AuctionTabGradient = "Trasparent";
                AuctionTabGradient1 = "Trasparent";
                GmarketTabGradient = "Trasparent";
                GmarketTabGradient1 = "Trasparent";
                CoupangTabGradient = "Trasparent";
                CoupangTabGradient1 = "Trasparent";
                CoupangNewTabGradient = "Trasparent";
                CoupangNewTabGradient1 = "Trasparent";
                TotalBColor = "Transparent";
                NShopBColor = "Transparent";
                AuctionBColor = "Transparent";
                GmarketBColor = "Transparent";
                CoupangBColor = "Transparent";
                CoupangNewBColor = "Transparent";
                TotalFontColor = "#676767";
                NShopFontColor = "#676767";
                AuctionFontColor = "#676767";
                GmarketFontColor = "#676767";
                CoupangFontColor = "#676767";
                CoupangNewFontColor = "#676767";
                TotallImg = "/Resources/ico_tab01_off.png";
                NShopImg = "/Resources/ico_tab02_off.png";
                AuctionImg = "/Resources/ico_tab03_off.png";
                GmarketImg = "/Resources/ico_tab04_off.png";
                CoupangImg = "/Resources/ico_tab05_off.png";
                CoupangNewImg = "/Resources/ico_tab06_off.png";
                KWColor = "Transparent";
                KWFontColor = "#676767";
                KWTabGradient1 = "Trasparent";
                KWTabGradient = "Trasparent";
            }
        }
        /// <summary>
        /// 마이 페이지 이동 함수
        /// </summary>
        public void MyPage()
        {
            // Returns silently if either Module_Main busy check reports work in progress.
            if (Module_Main.IsthrWorking())
                return;

            if (Module_Main.IsWorking(2))
                return;

            // Switches to index 1. Only MinWidth is lowered to 937, so a window that is 1100 wide
            // stays 1100 wide.
            this.VisibleIDX = 1;
            
            Module_Main._MainWindow.MinWidth = 937;
        }
        /// <summary>
        /// 홈 이동 함수
        /// </summary>
        public void HomePage()
        {
            // On .NET Framework, Process.Start with a URL opens it through the shell, which
            // normally means the default browser.
            Process.Start("https://market.example/");
        }
        /// <summary>
        /// 공지사항 클릭 함수
        /// </summary>
        public void Noticelink()
        {
            // Uses the link stored by the last successful GetNotice. An empty or relative value is
            // dropped by OpenWebLink.
            OpenWebLink(noticeUrl);
        }

        /// <summary>
        /// Opens a link only if it parses as an absolute URI with the http or https scheme. An
        /// empty string fails TryCreate and does nothing, a value starting with ftp: fails the
        /// scheme test, and an https address opens in its normalized AbsoluteUri form.
        /// </summary>
        private static void OpenWebLink(string link)
        {
            Uri uri;
            if (Uri.TryCreate(link, UriKind.Absolute, out uri)
                && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps))
            {
                Process.Start(uri.AbsoluteUri);
            }
        }
        /// <summary>
        /// 창 키기 끄기 함수
        /// </summary>
        public void WindowResotre()
        {

            // Any state other than Normal, including Minimized, leads to the else branch and
            // restores the window to Normal.
            if (Module_Main._MainWindow.WindowState == WindowState.Normal)
            {
                Module_Main._MainWindow.WindowState = WindowState.Maximized;
                WinState = "Max";
                margin = "6";
            }
            else
            {
                Module_Main._MainWindow.WindowState = WindowState.Normal;
                margin = "0";
                WinState = "Normal";
            }

        }


        /// <summary>
        /// Opens a second site, separate from the one HomePage opens.
        /// </summary>
        public void GotoHomepage()
        {
            Process.Start("https://store.example/");
        }


        /// <summary>
        /// Reads the collector pages from fixed positions 2 to 7. If the Add order in the
        /// constructor changed, an as-cast would yield null and the SizeChange call would throw
        /// NullReferenceException.
        /// </summary>
        private void ChangeSize()
        {
            TotalCollectionViewModel total = PageViewModels[2] as TotalCollectionViewModel;
            NShopViewModel NShop = PageViewModels[3] as NShopViewModel;
            AuctionViewModel Auction = PageViewModels[4] as AuctionViewModel;
            GmarketViewModel Gmarket = PageViewModels[5] as GmarketViewModel;
            CoupangViewModel Coupang = PageViewModels[6] as CoupangViewModel;
            CoupangNewViewModel CoupangNew = PageViewModels[7] as CoupangNewViewModel;
            NoticePageViewModel Notice = PageViewModels[8] as NoticePageViewModel;

            total.SizeChange();
            NShop.SizeChange();
            Auction.SizeChange();
            Gmarket.SizeChange();
            Coupang.SizeChange();
            CoupangNew.SizeChange();

            // Sets margin to "6" only when maximized and never back to "0". The reset to "0"
            // happens in WindowResotre.
            if (Module_Main._MainWindow.WindowState == WindowState.Maximized)
                margin = "6";
        }





        #endregion
        #endregion

        #region ICommand

        #region ICommand_NShopViewModel
        /// <summary>
        /// Each command property below builds its RelayCommand on first read and caches it in its
        /// field, so every later read returns the same instance.
        /// </summary>
        ICommand _ChangeSizeCommand;
        public ICommand ChangeSizeCommand
        {
            get
            {
                if (_ChangeSizeCommand == null)
                {
                    _ChangeSizeCommand = new RelayCommand(
                        param => ChangeSize());
                }
                return _ChangeSizeCommand;
            }
        }

        /// <summary>
        /// Closes the main window through Module_Main.WindowClose. The window reference is read
        /// when the command runs, not when it is created.
        /// </summary>
        ICommand _WindowCloseCommand;
        public ICommand WindowCloseCommand
        {
            get
            {
                if (_WindowCloseCommand == null)
                {
                    _WindowCloseCommand = new RelayCommand(
                        param => Module_Main.WindowClose(Module_Main._MainWindow));
                }
                return _WindowCloseCommand;
            }
        }


        /// <summary>
        /// CanExecute accepts only IPageViewModel parameters, so the cast in the execute action
        /// succeeds whenever CanExecute is respected.
        /// </summary>
        public ICommand ChangePageCommand
        {
            get
            {
                if (_changePageCommand == null)
                {
                    _changePageCommand = new RelayCommand(
                        p => ChangeViewModel((IPageViewModel)p),
                        p => p is IPageViewModel
                    );
                }
                return _changePageCommand;
            }
        }

        /// <summary>
        /// The six tab commands call the matching Show methods, which hold the login check, the
        /// busy check and the width rule.
        /// </summary>
        ICommand _TotalCollectionCommand;
        public ICommand TotalCollectionCommand
        {
            get
            {
                if (_TotalCollectionCommand == null)
                {
                    _TotalCollectionCommand = new RelayCommand(
                        param => TotalCollectionViewShow());
                }
                return _TotalCollectionCommand;
            }
        }

        ICommand _NShopCommand;
        public ICommand NShopCommand
        {
            get
            {
                if (_NShopCommand == null)
                {
                    _NShopCommand = new RelayCommand(
                        param => NShopViewShow());
                }
                return _NShopCommand;
            }
        }

        ICommand _AuctionCommand;
        public ICommand AuctionCommand
        {
            get
            {
                if (_AuctionCommand == null)
                {
                    _AuctionCommand = new RelayCommand(
                        param => AuctionViewShow());
                }
                return _AuctionCommand;
            }
        }

        ICommand _GmarketCommand;
        public ICommand GmarketCommand
        {
            get
            {
                if (_GmarketCommand == null)
                {
                    _GmarketCommand = new RelayCommand(
                        param => GmarketViewShow());
                }
                return _GmarketCommand;
            }
        }

        ICommand _CoupangCommand;
        public ICommand CoupangCommand
        {
            get
            {
                if (_CoupangCommand == null)
                {
                    _CoupangCommand = new RelayCommand(
                        param => CoupangViewShow());
                }
                return _CoupangCommand;
            }
        }

        ICommand _CoupangNewCommand;
        public ICommand CoupangNewCommand
        {
            get
            {
                if (_CoupangNewCommand == null)
                {
                    _CoupangNewCommand = new RelayCommand(
                        param => CoupangNewShow());
                }
                return _CoupangNewCommand;
            }
        }

        /// <summary>
        /// Sets index 8 directly, skipping NoticePageShow's width change and second Init call.
        /// NoticePageCommand goes through NoticePageShow instead.
        /// </summary>
        ICommand _NoticeCommand;
        public ICommand NoticeCommand
        {
            get
            {
                if (_NoticeCommand == null)
                {
                    _NoticeCommand = new RelayCommand(
                        param => this.VisibleIDX = 8);
                }
                return _NoticeCommand;
            }
        }

        /// <summary>
        /// Never returns null. The list is public and mutable, so adding or removing from outside
        /// shifts the positions that VisibleIDX and ChangeSize depend on.
        /// </summary>
        public List<IPageViewModel> PageViewModels
        {
            get
            {
                if (_pageViewModels == null)
                    _pageViewModels = new List<IPageViewModel>();
                return _pageViewModels;
            }
        }



        /// <summary>
        /// The != check compares references, so assigning the page that is already current raises
        /// no notification.
        /// </summary>
        public IPageViewModel CurrentPageViewModel
        {
            get
            {
                return _currentPageViewModel;
            }
            set
            {
                if (_currentPageViewModel != value)
                {
                    _currentPageViewModel = value;
                    OnPropertyChanged("CurrentPageViewModel");
                }
            }
        }
        #endregion
        #region ICommand_MainWindowModel

        /// <summary>
        /// WindowRestoreCommand toggles between the maximized and normal states through
        /// WindowResotre.
        /// </summary>
        ICommand _WindowRestoreCommand;
        public ICommand WindowRestoreCommand
        {
            get
            {
                if (_WindowRestoreCommand == null)
                {
                    _WindowRestoreCommand = new RelayCommand(
                        param => WindowResotre());
                }
                return _WindowRestoreCommand;
            }
        }

        /// <summary>
        /// Minimizes the main window through Module_Main.WindowMiniMize.
        /// </summary>
        ICommand _WindowMinimizeCommand;
        public ICommand WindowMinimizeCommand
        {
            get
            {
                if (_WindowMinimizeCommand == null)
                {
                    _WindowMinimizeCommand = new RelayCommand(
                        param => Module_Main.WindowMiniMize(Module_Main._MainWindow));
                }
                return _WindowMinimizeCommand;
            }
        }

        /// <summary>
        /// LogOut shows its confirmation dialog only while Module_Main.IsLogin is true.
        /// </summary>
        ICommand _UserLogOutCommand;
        public ICommand UserLogOutCommand
        {
            get
            {
                if (_UserLogOutCommand == null)
                {
                    _UserLogOutCommand = new RelayCommand(
                        param => LogOut());
                }
                return _UserLogOutCommand;
            }
        }

        /// <summary>
        /// MyPage applies its busy checks before it switches to index 1.
        /// </summary>
        ICommand _MyPageCommand;
        public ICommand MyPageCommand
        {
            get
            {
                if (_MyPageCommand == null)
                {
                    _MyPageCommand = new RelayCommand(
                        param => MyPage());
                }
                return _MyPageCommand;
            }
        }


        ICommand _HomePageCommand;
        public ICommand HomePageCommand
        {
            get
            {
                if (_HomePageCommand == null)
                {
                    _HomePageCommand = new RelayCommand(
                        param => HomePage());
                }
                return _HomePageCommand;
            }
        }

        ICommand _NoticePageCommand;
        public ICommand NoticePageCommand
        {
            get
            {
                if (_NoticePageCommand == null)
                {
                    _NoticePageCommand = new RelayCommand(
                        param => NoticePageShow());
                }
                return _NoticePageCommand;
            }
        }

        /// <summary>
        /// Reads bankInformation.qr when the command runs, so Module_Main.bankInformation must be
        /// non-null by then. A value that is not an absolute http or https link is ignored by
        /// OpenWebLink.
        /// </summary>
        ICommand _GotoKakaoCommand;
        public ICommand GotoKakaoCommand
        {
            get
            {
                if (_GotoKakaoCommand == null)
                {
                    _GotoKakaoCommand = new RelayCommand(
                        p => OpenWebLink(Module_Main.bankInformation.qr));
                }
                return _GotoKakaoCommand;
            }
        }



        /// <summary>
        /// Opens the notice link through Noticelink, which only passes absolute http and https
        /// values on.
        /// </summary>
        ICommand _NoticelinkCommand;
        public ICommand NoticelinkCommand
        {
            get
            {
                if (_NoticelinkCommand == null)
                {
                    _NoticelinkCommand = new RelayCommand(
                        param => this.Noticelink());
                }
                return _NoticelinkCommand;
            }
        }

        /// <summary>
        /// Bound to HideGridbtn rather than HideGrid, so the LoadingViewModel page at index 10
        /// blocks the toggle.
        /// </summary>
        ICommand _HideCommand;
        public ICommand HideCommand
        {
            get
            {
                if (_HideCommand == null)
                {
                    _HideCommand = new RelayCommand(
                        param => HideGridbtn());
                }
                return _HideCommand;
            }
        }



        /// <summary>
        /// Opens the site that GotoHomepage starts through Process.Start.
        /// </summary>
        ICommand _GotoHomepageCommand;
        public ICommand GotoHomepageCommand
        {
            get
            {
                if (_GotoHomepageCommand == null)
                {
                    _GotoHomepageCommand = new RelayCommand(
                        param => GotoHomepage());
                }
                return _GotoHomepageCommand;
            }
        }
        #endregion
        #endregion
    }
}
