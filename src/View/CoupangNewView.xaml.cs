using System.Windows.Controls;
using 오픈마켓판매자수집기.ViewModel;

namespace 오픈마켓판매자수집기.View
{
    /// <summary>
    /// 쿠팡신규 수집 페이지 (DataContext: CoupangNewViewModel)
    /// </summary>
    public partial class CoupangNewView : UserControl
    {
        public CoupangNewView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 시/도를 바꾸면 구/군 목록을 다시 읽는다 (GuComboboxCommand).
        /// 뷰가 처음 붙을 때의 선택(로드 전)과 목록이 비워질 때(선택 없음)는 넘어간다.
        /// </summary>
        void SiCombobox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            CoupangNewViewModel vm = DataContext as CoupangNewViewModel;
            if (!IsLoaded || vm == null || e.AddedItems.Count == 0 || ((ComboBox)sender).SelectedIndex < 0) return;
            if (vm.GuComboboxCommand.CanExecute(null))
                vm.GuComboboxCommand.Execute(null);
        }
    }
}
