using System.Windows.Controls;

namespace 오픈마켓판매자수집기.View
{
    /// <summary>
    /// 공지사항 페이지 (DataContext: NoticePageViewModel)
    /// </summary>
    public partial class NoticePageView : UserControl
    {
        public NoticePageView()
        {
            InitializeComponent();
        }
    }
}
