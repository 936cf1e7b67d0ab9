/*
 * The code-behind only loads the XAML markup through InitializeComponent.
 */
using System.Windows.Controls;

namespace 오픈마켓판매자수집기.View
{
    /// <summary>
    /// 마이페이지 (DataContext: MyPageViewModel)
    /// </summary>
    public partial class MyPageView : UserControl
    {
        public MyPageView()
        {
            InitializeComponent();
        }
    }
}
