using System.Windows.Controls;

namespace 오픈마켓판매자수집기.View
{
    /// <summary>
    /// N샵 수집 페이지 (DataContext: NShopViewModel)
    /// </summary>
    public partial class NShopView : UserControl
    {
        public NShopView()
        {
            InitializeComponent();
        }
    }
}
