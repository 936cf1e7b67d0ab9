/*
 * Login validates input, switches the main window to page 10 and sends the request on a background
 * thread. The reply comes back to the UI thread through the dispatcher. LoginResult either returns
 * to page 0 with the server's message, or stores the session in Module_Main, saves the remember
 * setting and opens the total collection page. The register and find commands initialize their
 * target model before switching pages.
 */
using System;
using System.Threading;
using System.Windows.Input;
using Newtonsoft.Json.Linq;
using 오픈마켓판매자수집기.Helper;

namespace 오픈마켓판매자수집기.ViewModel
{
    /// <summary>
    /// 로그인 페이지: 로그인, 회원가입, 아이디/비밀번호 찾기
    /// </summary>
    public class LoginViewModel : ObservableObject, IPageViewModel
    {
        public string Name => "LoginViewModel";

        MainWindowModel _mainWindowModel;

        /// <summary>
        /// Each command is created on first get and cached, so bindings reuse one instance.
        /// </summary>
        ICommand _LoginCommand;
        ICommand _RegisterCommand;
        ICommand _PwdSearchCommand;
        string _UserID = "";
        string _UserPW = "";
        bool _AutoLogin = false;

        public LoginViewModel(MainWindowModel mainWindowModel)
        {
            _mainWindowModel = mainWindowModel;
        }

        #region 프로퍼티

        public string UserID { get { return _UserID; } set { _UserID = value; OnPropertyChanged("UserID"); } }

        public string UserPW { get { return _UserPW; } set { _UserPW = value; OnPropertyChanged("UserPW"); } }

        /// <summary>
        /// 아이디 저장
        /// </summary>
        public bool AutoLogin { get { return _AutoLogin; } set { _AutoLogin = value; OnPropertyChanged("AutoLogin"); } }

        #endregion

        #region ICommand

        public ICommand LoginCommand
        {
            get
            {
                if (_LoginCommand == null)
                    _LoginCommand = new RelayCommand(param => Login());
                return _LoginCommand;
            }
        }

        /// <summary>
        /// 회원가입 (약관 페이지)
        /// </summary>
        public ICommand RegisterCommand
        {
            get
            {
                // The registration input model is initialized here, before the terms page appears,
                // rather than when the input page itself is shown.
                if (_RegisterCommand == null)
                    _RegisterCommand = new RelayCommand(param => { _mainWindowModel.RegisterViewModel.Init(); _mainWindowModel.Register1Show(); });
                return _RegisterCommand;
            }
        }

        /// <summary>
        /// 아이디/비밀번호 찾기 페이지
        /// </summary>
        public ICommand PwdSearchCommand
        {
            get
            {
                if (_PwdSearchCommand == null)
                    _PwdSearchCommand = new RelayCommand(param => { _mainWindowModel.PwdSearchViewModel.init(); _mainWindowModel.VisibleIDX = 11; });
                return _PwdSearchCommand;
            }
        }

        #endregion

        #region 메서드

        /// <summary>
        /// 로그인 페이지가 보일 때마다: 설정의 아이디 저장 값과 저장된 아이디를 다시 읽는다
        /// </summary>
        public void Initialize()
        {
            // AutoLogin is reread from settings every time. A UserID already typed is kept, and
            // only an empty field is filled from the saved ID.
            AutoLogin = Module_Main.EnvironmentInfo.AutoLogin;
            if (AutoLogin && string.IsNullOrEmpty(UserID))
                UserID = Module_Main.EnvironmentInfo.UserID;
        }

        /// <summary>
        /// 로딩 페이지를 보이고 서버에 로그인을 요청한다
        /// </summary>
        void Login()
        {
            if (string.IsNullOrEmpty(UserID) || string.IsNullOrEmpty(UserPW))
            {
                Module_Main.ShowMessageBox(null, "아이디와 비밀번호를 입력해주세요.");
                return;
            }

            // The values are copied to locals before the thread starts, so the request sends what
            // was entered at click time.
            string id = UserID, pw = UserPW;
            // Page 10 is shown while the request is pending.
            _mainWindowModel.VisibleIDX = 10;
            Thread thr = new Thread(delegate ()
            {
                JObject res = ApiHelper.Send("getLogin", "id", id, "pw", pw);
                // Invoke is needed because LoginResult sets bound properties and changes pages.
                // res is null when the server can't be reached or the reply isn't JSON.
                Module_Main._MainWindow.Dispatcher.Invoke(() => LoginResult(res));
            });
            // A background thread, so a pending request doesn't keep the process alive after the
            // window closes.
            thr.IsBackground = true;
            thr.Start();
        }

        /// <summary>
        /// 로그인 결과: 실패는 알리고 로그인 페이지로(아이디 저장 표시는 그대로), 성공은 로그인 정보를 넣고 통합수집 페이지로
        /// </summary>
        void LoginResult(JObject res)
        {
            if (res == null || (string)res["result"] != "Y")
            {
                // The checkbox value is saved and written back around the page switch, so the
                // user's choice survives whatever the switch does to AutoLogin.
                bool autoLogin = AutoLogin;
                _mainWindowModel.VisibleIDX = 0;
                AutoLogin = autoLogin;
                // Shows the server's msg, or the connection-failure text when res is null.
                ApiHelper.Tell(res);
                return;
            }

            JToken data = res["data"];
            Module_Main.Hello_Id = (string)data["id"];
            Module_Main.IsLogin = true;
            Module_Main.EndDateTime = (string)data["end_date"];
            // Any value other than "Y", including a missing key, counts as having paid before.
            Module_Main.IsFirst = (string)data["is_first"] == "Y";
            Module_Main.Product_Price = (string)data["price"];

            _mainWindowModel.UserName = (string)data["name"];
            // Days left round up and never drop below zero. For example, 2.1 days gives D-3, and
            // an expired date gives D-0. end_date must parse as a date here.
            _mainWindowModel.DDay = "D-" + Math.Max(0, Math.Ceiling((DateTime.Parse(Module_Main.EndDateTime) - DateTime.Now).TotalDays));
            _mainWindowModel.LoginState = " 로그아웃";

            // The settings file is written on every successful login. The ID is stored only when
            // remember is checked; otherwise it is cleared.
            Module_Main.EnvironmentInfo.AutoLogin = AutoLogin;
            Module_Main.EnvironmentInfo.UserID = AutoLogin ? Module_Main.Hello_Id : "";
            Module_Main.WriteEnvironmentInfo();

            // The page switch comes last, after all session values are in place.
            _mainWindowModel.TotalCollectionViewShow();
        }

        #endregion
    }
}
