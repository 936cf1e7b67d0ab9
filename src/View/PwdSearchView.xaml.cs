using System.Windows.Controls;

namespace 오픈마켓판매자수집기.View
{
    /// <summary>
    /// 아이디/비밀번호 찾기 페이지 (DataContext: PwdSearchViewModel)
    /// </summary>
    public partial class PwdSearchView : UserControl
    {
        public PwdSearchView()
        {
            InitializeComponent();
        }
    }
}
