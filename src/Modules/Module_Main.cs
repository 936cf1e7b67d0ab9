using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using Newtonsoft.Json;
using 오픈마켓판매자수집기.Model;
using 오픈마켓판매자수집기.Modules;

namespace 오픈마켓판매자수집기
{
    /// <summary>
    /// 프로그램 전체가 함께 쓰는 값과 기능 (메인 창, 메시지 창, 로그인 정보, 수집 스레드, 설정)
    /// </summary>
    public static class Module_Main
    {
        #region 메인 창 / 메시지 창

        /// <summary>
        /// 메인 창 (MainWindowModel 을 만들기 전에 설정한다)
        /// </summary>
        public static Window _MainWindow;

        /// <summary>
        /// 마지막 예/아니오 창의 답 (예 = true)
        /// </summary>
        public static bool MessageBox { get; set; }

        /// <summary>
        /// 마지막 예/아니오 창의 답 (예 = true)
        /// </summary>
        public static bool IsYesNo;

        /// <summary>
        /// 알림 창 (작업 스레드에서 불러도 UI 스레드에서 띄운다)
        /// </summary>
        public static void ShowMessageBox(string title = null, string cont = null, string x = null, string y = null)
        {
            _MainWindow.Dispatcher.Invoke(() =>
                System.Windows.MessageBox.Show(_MainWindow, MessageText(cont, x, y), MessageTitle(title)));
        }

        /// <summary>
        /// 예/아니오 창. 답은 MessageBox 와 IsYesNo 에 남는다
        /// </summary>
        public static void ShowMessageBoxYesNo(string title = null, string cont = null, string x = null, string y = null)
        {
            MessageBox = IsYesNo = false;
            MessageBoxResult result = _MainWindow.Dispatcher.Invoke(() =>
                System.Windows.MessageBox.Show(_MainWindow, MessageText(cont, x, y), MessageTitle(title), MessageBoxButton.YesNo, MessageBoxImage.Question));
            if (result == MessageBoxResult.Yes)
                MessageBox = IsYesNo = true;
        }

        static string MessageTitle(string title)
        {
            return string.IsNullOrEmpty(title) ? "오픈마켓 판매자 수집기" : title;
        }

        /// <summary>
        /// 내용 뒤에 덧붙일 줄(x, y)이 있으면 줄을 바꿔 붙인다
        /// </summary>
        static string MessageText(string cont, string x, string y)
        {
            return string.Join("\n", new[] { cont, x, y }.Where(s => s != null));
        }

        public static void WindowClose(Window window)
        {
            window.Close();
        }

        public static void WindowMiniMize(Window window)
        {
            window.WindowState = WindowState.Minimized;
        }

        #endregion

        #region 수집 스레드

        /// <summary>
        /// 통합수집, N샵, 옥션, 지마켓, 쿠팡, 쿠팡신규 탭의 검색 스레드
        /// </summary>
        public static Thread Tab1_thr, Tab2_thr, Tab3_thr, Tab4_thr, Tab5_thr, Tab6_thr;

        /// <summary>
        /// 검색 스레드가 하나라도 돌고 있는지
        /// </summary>
        public static bool IsthrWorking()
        {
            return new[] { Tab1_thr, Tab2_thr, Tab3_thr, Tab4_thr, Tab5_thr, Tab6_thr }.Any(t => t != null && t.IsAlive);
        }

        /// <summary>
        /// 수집 중이면 사용자에게 알리고 true (1: 검색 시작 / 페이지 이동, 2: 마이페이지 이동)
        /// </summary>
        public static bool IsWorking(int state)
        {
            if (!IsthrWorking()) return false;

            if (state == (int)THREAD_STATE.Working)
                ShowMessageBox(null, "수집 작업 중입니다. 작업이 끝난 후 다시 시도해주세요.");
            else
                ShowMessageBox(null, "수집 작업 중에는 마이페이지로 이동할 수 없습니다.");
            return true;
        }

        #endregion

        #region 로그인 정보

        /// <summary>
        /// 로그인한 아이디 (로그아웃 상태는 "")
        /// </summary>
        public static string Hello_Id = "";
        public static bool IsLogin = false;
        /// <summary>
        /// 사용 기간 만료일 ("yyyy-MM-dd HH:mm:ss")
        /// </summary>
        public static string EndDateTime = "";
        /// <summary>
        /// 한 번도 결제하지 않은 회원
        /// </summary>
        public static bool IsFirst = true;
        /// <summary>
        /// 월 이용 금액 (부가세 포함)
        /// </summary>
        public static string Product_Price = "0";
        /// <summary>
        /// 무통장 입금 계좌
        /// </summary>
        public static BankInformation bankInformation;

        #endregion

        #region 설정 파일

        public static EnvironmentInfo EnvironmentInfo = new EnvironmentInfo();

        /// <summary>
        /// 설정 파일 경로 (%AppData%\오픈마켓판매자수집기\setting.json)
        /// </summary>
        static string EnvironmentPath
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "오픈마켓판매자수집기", "setting.json"); }
        }

        /// <summary>
        /// 설정 파일 읽기 (없으면 기본값)
        /// </summary>
        public static void ReadEnvironmentInfo()
        {
            if (File.Exists(EnvironmentPath))
                EnvironmentInfo = JsonConvert.DeserializeObject<EnvironmentInfo>(File.ReadAllText(EnvironmentPath)) ?? new EnvironmentInfo();
        }

        /// <summary>
        /// 설정 파일 쓰기
        /// </summary>
        public static void WriteEnvironmentInfo()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(EnvironmentPath));
            File.WriteAllText(EnvironmentPath, JsonConvert.SerializeObject(EnvironmentInfo));
        }

        #endregion
    }
}
