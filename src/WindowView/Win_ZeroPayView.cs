using System.Windows;
using System.Windows.Controls;

namespace 오픈마켓판매자수집기.WindowView
{
    /// <summary>
    /// 카드 결제 창: 결제 페이지(market.example/pay/zeropay.siso)를 웹 브라우저로 연다
    /// </summary>
    public class Win_ZeroPayView : Window
    {
        /// <summary>
        /// 첫 구매 (기간과 금액 없이)
        /// </summary>
        public Win_ZeroPayView() : this("")
        {
        }

        /// <summary>
        /// 연장 결제 (기간(개월)과 금액)
        /// </summary>
        public Win_ZeroPayView(int months, int price) : this("&month=" + months + "&price=" + price)
        {
        }

        Win_ZeroPayView(string query)
        {
            Title = "카드 결제";
            Width = 800;
            Height = 700;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            WebBrowser browser = new WebBrowser();
            Content = browser;
            browser.Navigate(MainWindowModel.url + MainWindowModel.URL + "/pay/zeropay.siso?id=" + System.Web.HttpUtility.UrlEncode(Module_Main.Hello_Id) + query);
        }
    }
}
