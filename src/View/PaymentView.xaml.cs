using System.Windows.Controls;
using 오픈마켓판매자수집기.ViewModel;

namespace 오픈마켓판매자수집기.View
{
    /// <summary>
    /// 결제 페이지 (DataContext: PaymentViewModel)
    /// </summary>
    public partial class PaymentView : UserControl
    {
        public PaymentView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 이용 기간을 바꾸면 금액과 만료일을 다시 계산한다 (MonthChangeCommand).
        /// 뷰가 처음 붙을 때의 선택(로드 전)과 선택이 없어질 때는 넘어간다.
        /// </summary>
        void Period_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            PaymentViewModel vm = DataContext as PaymentViewModel;
            if (!IsLoaded || vm == null || e.AddedItems.Count == 0) return;
            if (vm.MonthChangeCommand.CanExecute(null))
                vm.MonthChangeCommand.Execute(null);
        }
    }
}
