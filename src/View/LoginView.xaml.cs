/*
 * Each DataContext change moves the PropertyChanged subscription from the old LoginViewModel to
 * the new one and copies its UserPW into the box. After that, the two change handlers copy a value
 * across only when the two differ, so a write in one direction does not bounce back.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using 오픈마켓판매자수집기.ViewModel;

namespace 오픈마켓판매자수집기.View
{
    /// <summary>
    /// 로그인 페이지 (DataContext: LoginViewModel).
    /// PasswordBox.Password 는 바인딩할 수 없어 여기서 UserPW 와 맞춘다:
    /// 입력은 UserPW 로 넣고, 뷰모델이 UserPW 를 바꾸면(비우기 등) 상자에 반영한다.
    /// </summary>
    public partial class LoginView : UserControl
    {
        LoginViewModel _vm;

        public LoginView()
        {
            InitializeComponent();
            DataContextChanged += LoginView_DataContextChanged;
        }

        void LoginView_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Unsubscribing first stops an earlier view model from still writing into this box.
            if (_vm != null) _vm.PropertyChanged -= Vm_PropertyChanged;
            _vm = DataContext as LoginViewModel;
            if (_vm != null)
            {
                _vm.PropertyChanged += Vm_PropertyChanged;
                ShowPassword();
            }
        }

        void Vm_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "UserPW") ShowPassword();
        }

        void ShowPassword()
        {
            string pw = _vm.UserPW ?? "";
            // The comparison avoids setting the box to the same text, which would raise
            // PasswordChanged again.
            if (PwdBox.Password != pw) PwdBox.Password = pw;
        }

        void PwdBox_PasswordChanged(object sender, RoutedEventArgs e)
        {
            // _vm stays null until a LoginViewModel is set, so anything typed before then is not
            // copied.
            if (_vm != null && _vm.UserPW != PwdBox.Password) _vm.UserPW = PwdBox.Password;
        }
    }
}
