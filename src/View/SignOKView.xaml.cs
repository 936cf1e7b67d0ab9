using System.Windows.Controls;

namespace 오픈마켓판매자수집기.View
{
    /// <summary>
    /// 회원가입 완료 페이지 (DataContext: SignOKViewModel)
    /// </summary>
    public partial class SignOKView : UserControl
    {
        public SignOKView()
        {
            InitializeComponent();
        }
    }
}
