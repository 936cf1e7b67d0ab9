using System.Windows.Controls;

namespace 오픈마켓판매자수집기.View
{
    /// <summary>
    /// 지마켓 수집 페이지 (DataContext: GmarketViewModel)
    /// </summary>
    public partial class GmarketView : UserControl
    {
        public GmarketView()
        {
            InitializeComponent();
        }
    }
}
