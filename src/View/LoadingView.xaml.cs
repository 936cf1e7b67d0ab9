using System.Windows.Controls;

namespace 오픈마켓판매자수집기.View
{
    /// <summary>
    /// 로딩 페이지 (DataContext: LoadingViewModel)
    /// </summary>
    public partial class LoadingView : UserControl
    {
        public LoadingView()
        {
            InitializeComponent();
        }
    }
}
