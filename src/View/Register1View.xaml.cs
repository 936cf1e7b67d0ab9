using System.Windows.Controls;

namespace 오픈마켓판매자수집기.View
{
    /// <summary>
    /// 회원가입 약관 동의 페이지 (DataContext: Register1ViewModel)
    /// </summary>
    public partial class Register1View : UserControl
    {
        public Register1View()
        {
            InitializeComponent();
        }
    }
}
