/*
 * Backs the page shown after a successful sign-up. init stores the given string with the suffix
 * "님" in userId for display. GotoMainCommand returns the shared MainWindowModel to page 0.
 */
using 오픈마켓판매자수집기.Helper;
using System.Windows.Input;

namespace 오픈마켓판매자수집기.ViewModel
{
    public class SignOKViewModel : ObservableObject, IPageViewModel
    {
        public string Name => "SignUpOkViewModel";

        MainWindowModel _mainWindowViewModel;

        ICommand _GotoMainCommand;
        /// <summary>
        /// 회원가입 아이디
        /// </summary>
        string _userId = string.Empty;
        public SignOKViewModel ( MainWindowModel mainWindowViewModel ) 
        {
            _mainWindowViewModel = mainWindowViewModel;
        }
        /// <summary>
        /// 화면 생성 후 유저이름+님
        /// </summary>
        /// <param name="signUpUserId"></param>
        public void init(string signUpUserId)
        {
            // Appends the suffix to whatever string it receives; for example "abc" becomes "abc님".
            // Each call replaces the previous value.
            userId = signUpUserId + "님";
        }

        public string userId { get { return _userId; } set { _userId = value; OnPropertyChanged("userId"); } }

        public ICommand GotoMainCommand
        {
            get
            {
                if (_GotoMainCommand == null)
                    _GotoMainCommand = new RelayCommand(param => GotoLogin());

                return _GotoMainCommand;
            }
        }
        /// <summary>
        /// 로그인 페이지로 가는 메서드
        /// </summary>
        public void GotoLogin()
        {
            // Only changes the page; userId keeps its text until init is called again.
            _mainWindowViewModel.VisibleIDX = 0;
        }
    }
}
