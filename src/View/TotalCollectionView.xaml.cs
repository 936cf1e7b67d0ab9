using System.Windows.Controls;

namespace 오픈마켓판매자수집기.View
{
    /// <summary>
    /// 통합수집 수집 페이지 (DataContext: TotalCollectionViewModel)
    /// </summary>
    public partial class TotalCollectionView : UserControl
    {
        public TotalCollectionView()
        {
            InitializeComponent();
        }
    }
}
