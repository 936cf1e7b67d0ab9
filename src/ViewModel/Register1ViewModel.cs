/*
 * Backs the terms-of-service consent page. The constructor fetches both terms texts through
 * ApiHelper.GETTerm and exposes them as Context1 and Context2 for display. Three checkbox flags
 * track consent, and AllCheckCommand copies the 'all' flag into both items. SignOkCommand moves
 * the shared MainWindowModel to page 9 only when both items are checked, and cancelling asks for
 * confirmation before returning to page 0.
 */
using Newtonsoft.Json.Linq;
using 오픈마켓판매자수집기.Helper;
using 오픈마켓판매자수집기.Model;
using System.Windows.Input;

namespace 오픈마켓판매자수집기.ViewModel
{
    public class Register1ViewModel : ObservableObject, IPageViewModel
    {
        public string Name => "Register1ViewModel";

        public MainWindowModel _mainWindowViewModel;

        public Register1ViewModel(MainWindowModel mainWindowViewModel)
        {
            IsOK2 = IsOKAll = IsOK1 = false;
            _mainWindowViewModel = mainWindowViewModel;
            // This call is synchronous and made during construction, so the view model is not
            // built until the terms arrive. The two texts are read from the di_terms and
            // di_personal_information keys.
            JObject jObject = ApiHelper.GETTerm();
            Context1 = jObject["di_terms"].ToString();
            Context2 = jObject["di_personal_information"].ToString();
        }

        ICommand _AllCheckCommand;
        ICommand _CancelCommand;
        ICommand _SignOkCommand;
        bool _IsOK1 = false;
        bool _IsOK2 = false;
        bool _IsOKAll = false;

        string _Context1 = "";
        string _Context2 = "";
        public ICommand AllCheckCommand
        {
            get
            {
                if (_AllCheckCommand == null)
                    _AllCheckCommand = new RelayCommand(param => AllCheck());

                return _AllCheckCommand;
            }
        }
        public ICommand CancelCommand
        {
            get
            {
                if (_CancelCommand == null)
                    _CancelCommand = new RelayCommand(param => SignUpCancel());

                return _CancelCommand;
            }
        }
        public ICommand SignOkCommand
        {
            get
            {
                if (_SignOkCommand == null)
                    _SignOkCommand = new RelayCommand(param => SignUp());

                return _SignOkCommand;
            }
        }

        /// <summary>
        /// 약관 1번 동의 유무 바인딩
        /// </summary>
        public bool IsOK1
        {
            get { return _IsOK1; }
            set
            {
                _IsOK1 = value;
                RaisePropertyChanged("IsOK1");
            }
        }

        /// <summary>
        ///  약관 2번 동의 유무 바인딩
        /// </summary>
        public bool IsOK2
        {
            get { return _IsOK2; }
            set
            {
                _IsOK2 = value;
                RaisePropertyChanged("IsOK2");
            }
        }
        /// <summary>
        ///  약관 전체 동의 유무 바인딩
        /// </summary>
        public bool IsOKAll
        {
            get { return _IsOKAll; }
            set
            {
                _IsOKAll = value;
                RaisePropertyChanged("IsOKAll");
            }
        }
        /// <summary>
        /// 약관 1번 string
        /// </summary>
        public string Context1
        {
            get { return _Context1; }
            set
            {
                _Context1 = value;
                RaisePropertyChanged("Context1");
            }
        }
        /// <summary>
        /// 약관 2번 string
        /// </summary>
        public string Context2
        {
            get { return _Context2; }
            set
            {
                _Context2 = value;
                RaisePropertyChanged("Context2");
            }
        }

        void SignUp()
        {
            // IsOKAll is not consulted here; consent is judged only on the two individual flags.
            if (IsOK1 == false || IsOK2 == false)
            {
                Module_Main.ShowMessageBox("", "이용약관에 모두 동의 후 다시 시도해주세요.");
                return;
            }
            _mainWindowViewModel.VisibleIDX = 9;

        }

        void AllCheck()
        {
            // Runs after the binding has already toggled IsOKAll and copies its new value into
            // both items. Checking or unchecking a single item never updates IsOKAll.
            IsOK1 = IsOK2 = IsOKAll;
        }

        public void SignUpCancel()
        {
            // The answer is read from Module_Main.IsYesNo right after this call; declining leaves
            // the page and the checkboxes as they are.
            Module_Main.ShowMessageBoxYesNo("", "로그인 화면으로 돌아가시겠습니까?");
            if (!Module_Main.IsYesNo)
                return;

            _mainWindowViewModel.VisibleIDX = 0;
        }
    }






}
