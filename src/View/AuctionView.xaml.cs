using System.Windows.Controls;

namespace 오픈마켓판매자수집기.View
{
    /// <summary>
    /// 옥션 수집 페이지 (DataContext: AuctionViewModel)
    /// </summary>
    public partial class AuctionView : UserControl
    {
        public AuctionView()
        {
            InitializeComponent();
        }
    }
}
