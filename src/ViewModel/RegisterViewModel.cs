/*
 * Backs the sign-up form. The view binds the user fields, and commands check the ID and email for
 * duplicates with the server, send a phone verification code, compare the entered code and finally
 * submit. Each check leaves a marker: TempId and TempEamil hold the exact value that passed, and
 * IsCert records a matched code. CHKALL requires the current fields to still match those markers,
 * so editing a field after its check forces a recheck. On success, SignOKViewModel on the shared
 * MainWindowModel receives the name and page 14 is shown. Init resets every field and marker.
 */
using 오픈마켓판매자수집기.Helper;
using 오픈마켓판매자수집기.Model;
using System;
using System.Text.RegularExpressions;
using System.Windows.Input;

namespace 오픈마켓판매자수집기.ViewModel
{
    public class RegisterViewModel : ObservableObject, IPageViewModel
    {
        public string Name => "RegisterViewModel";

        public MainWindowModel _mainWindowViewModel;

        public RegisterViewModel(MainWindowModel mainWindowViewModel )
        {
            _mainWindowViewModel = mainWindowViewModel;
        }

        ICommand _CancelCommand;
        ICommand _SignOkCommand;
        ICommand _IdAlreadyCheckCommand;
        ICommand _EmailAlreadyCheckCommand;
        ICommand _CheckPhoneCommand;
        ICommand _CheckPhoneConfirmCommand;

        /// <summary>
        /// 중복체크 통과한 아이디
        /// </summary>
        string TempId;
        
        
        /// <summary>
        /// 아이디
        /// </summary>
        string _userId = "";
        /// <summary>
        /// 비밀번호
        /// </summary>
        string _userPwd = "";
        /// <summary>
        /// 비밀번호 확인
        /// </summary>
        string _userPwdConfirm = "";
        /// <summary>
        /// 이름
        /// </summary>
        string _userName = "";
        /// <summary>
        /// 이메일
        /// </summary>
        string _userEmail = "";
        /// <summary>
        /// 핸드폰 번호
        /// </summary>
        string _userPhoneNum = "";
        /// <summary>
        /// 핸드폰 번호 확인
        /// </summary>
        string _userPhoneNumConfirm = "";

        /// <summary>
        /// 아이디 체크
        /// </summary>
        bool IsChkId = false;
        /// <summary>
        /// 폰번호 인증 체크
        /// </summary>
        bool IsCert = false;
        /// <summary>
        /// 중복체크 통과한 이메일
        /// </summary>
        string TempEamil = string.Empty;
        /// <summary>
        /// 발송된 폰번호 인증번호
        /// </summary>
        string OTP = string.Empty;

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

        public ICommand IdAlreadyCheckCommand
        {
            get
            {
                if (_IdAlreadyCheckCommand == null)
                    _IdAlreadyCheckCommand = new RelayCommand(param => ChkId());

                return _IdAlreadyCheckCommand;
            }
        }
        /// <summary>
        /// 이메일 중복확인 Command
        /// </summary>
        public ICommand EmailAlreadyCheckCommand
        {
            get
            {
                if (_EmailAlreadyCheckCommand == null)
                    _EmailAlreadyCheckCommand = new RelayCommand(param => ChkEmail());

                return _EmailAlreadyCheckCommand;
            }
        }

        public ICommand CheckPhoneCommand
        {
            get
            {
                if (_CheckPhoneCommand == null)
                    _CheckPhoneCommand = new RelayCommand(param => CertPhone());

                return _CheckPhoneCommand;
            }
        }

        public ICommand CheckPhoneConfirmCommand
        {
            get
            {
                if (_CheckPhoneConfirmCommand == null)
                    _CheckPhoneConfirmCommand = new RelayCommand(param => ChkPhone());

                return _CheckPhoneConfirmCommand;
            }
        }


        public string userId
        {
            get { return _userId; }
            set
            {
                _userId = value;
                OnPropertyChanged("userId");
            }
        }

        public string userPwd
        {
            get { return _userPwd; }
            set
            {
                _userPwd = value;
                OnPropertyChanged("userPwd");
            }
        }

        public string userPwdConfirm
        {
            get { return _userPwdConfirm; }
            set
            {
                _userPwdConfirm = value;
                OnPropertyChanged("userPwdConfirm");
            }
        }

        public string userName
        {
            get { return _userName; }
            set
            {
                _userName = value;
                OnPropertyChanged("userName");
            }
        }

        public string userEmail
        {
            get { return _userEmail; }
            set
            {
                _userEmail = value;
                OnPropertyChanged("userEmail");
            }
        }

        /// <summary>
        /// 핸드폰 번호
        /// </summary>
        public string userPhoneNum
        {
            get { return _userPhoneNum; }
            set
            {
                // Any change to the number drops the verification state and the stored code, so a
                // code sent to one number cannot verify another; assigning the same value keeps
                // them.
                if (_userPhoneNum != value) { IsCert = false; OTP = string.Empty; }
                _userPhoneNum = value;
                OnPropertyChanged("userPhoneNum");
            }

        }
        /// <summary>
        /// 핸드폰 번호 확인
        /// </summary>
        public string userPhoneNumConfirm
        {
            get { return _userPhoneNumConfirm; }
            set
            {
                _userPhoneNumConfirm = value;
                OnPropertyChanged("userPhoneNumConfirm");
            }
        }

        /// <summary>
        /// 화면 Init
        /// </summary>
        public void Init ()
        {
            // Also empties TempEamil and, below, TempId. An empty userId would then match TempId,
            // but CHKALL rejects an empty userId before that comparison.
            userPhoneNum = userPhoneNumConfirm = userName = userEmail = userPwdConfirm = userPwd = userId = TempEamil = string.Empty;
            IsChkId = IsCert = false;
            TempId = OTP = string.Empty;
        }

        /// <summary>
        /// 회원가입 하는 메서드
        /// </summary>
        public void SignUp()
        {
            // CHKALL shows its own message and stops at the first rule that fails.
            if (!CHKALL())
                return;

            // Both password fields are submitted. On a false result nothing changes here and the
            // form stays filled in.
            var result = ApiHelper.ConfirmJoin(userId, userPwd, userPwdConfirm, userName, userPhoneNum, userEmail);

            if (result)
            {
                // Passes the entered name, not the ID, which SignOKViewModel turns into its
                // greeting.
                _mainWindowViewModel.SignOKViewModel.init(userName);
                _mainWindowViewModel.VisibleIDX = 14;
            }
        }

        /// <summary>
        /// 핸드폰 인증번호 보내는 메서드
        /// </summary>
        void CertPhone()
        {
            if(string.IsNullOrEmpty(userPhoneNum))
            {
                Module_Main.ShowMessageBox("", "전화번호를 입력해주세요.");
                return;
            }
            // Accepts digits only, so a hyphenated 010-1234-5678 is rejected, while 01012345678
            // passes this check and the 10-or-11-length check below.
            if(!System.Text.RegularExpressions.Regex.IsMatch(userPhoneNum, "^[0-9]+$"))
            {
                Module_Main.ShowMessageBox("", "숫자만 입력해주세요.");
                return;
            }
            if (userPhoneNum.Length != 11 && userPhoneNum.Length != 10)
            {
                Module_Main.ShowMessageBox("", "전화번호를 정확히 입력해주세요.");
                return;
            }

            // The code returned by the service is kept in memory and compared locally in ChkPhone;
            // an empty result leaves the previous OTP value in place.
            string otp = ApiHelper.CertPhone(userPhoneNum);

            if(!string.IsNullOrEmpty(otp))
            {
                OTP = otp;
            }
        }

        /// <summary>
        /// 핸드폰 인증번호 체크하는 메서드
        /// </summary>
        void ChkPhone()
        {
            if(string.IsNullOrEmpty(OTP))
            {
                Module_Main.ShowMessageBox("", "인증번호 발송 후 다시 시도해주세요.");
                return;
            }
            if(string.IsNullOrEmpty(userPhoneNumConfirm))
            {
                Module_Main.ShowMessageBox("", "인증번호를 입력해주세요.");
                return;
            }
            // Uses an exact string comparison. A failed attempt leaves IsCert as it was rather
            // than clearing it.
            if(OTP == userPhoneNumConfirm)
            {
                Module_Main.ShowMessageBox("", "인증완료 되었습니다.");
                IsCert = true;
            }
            else
            {
                Module_Main.ShowMessageBox("", "인증 실패 인증번호를 다시 확인하여 주세요");
            }
        }


        /// <summary>
        /// 아이디 체크하는 메서드
        /// </summary>
        void ChkId()
        {
            if (string.IsNullOrEmpty(userId))
            {
                Module_Main.ShowMessageBox("", "아이디를 입력해주세요.");
                return;
            }
            var reponse = ApiHelper.CheckedID(userId);
            // Compares resultData by its string form. Only "True" records the ID as checked;
            // anything else clears the marker, so an earlier pass no longer counts. Neither path
            // shows a message here.
            if (reponse.resultData.ToString() == "True")
            {
                TempId = userId;
                IsChkId = true;
            }
            else
            {
                TempId = string.Empty;
                IsChkId = false;
            }
        }
        /// <summary>
        /// 이메일 체크하는 메서드
        /// </summary>
        void ChkEmail()
        {
            if (string.IsNullOrEmpty(userEmail))
            {
                Module_Main.ShowMessageBox("", "이메일을 입력해주세요.");
                return;
            }

            RepData data = ApiHelper.CheckedEmail(userEmail);
            // Same pattern as ChkId: only "True" stores the email as checked, and any other result
            // clears the stored value.
            if (data.resultData.ToString() == "True")
            {
                TempEamil = userEmail;
            }
            else
            {
                TempEamil = string.Empty;
            }
        }
        /// <summary>
        /// 각 데이터 정합성 체크하는 메서드
        /// </summary>
        /// <returns></returns>
        public bool CHKALL()
        {
            if (string.IsNullOrEmpty(userId))
            {
                Module_Main.ShowMessageBox("", "아이디를 입력해주세요.");
                return false;
            }
            if (string.IsNullOrEmpty(userEmail))
            {
                Module_Main.ShowMessageBox("", "이메일을 입력해주세요.");
                return false;
            }
            if (string.IsNullOrEmpty(userPwd))
            {
                Module_Main.ShowMessageBox("", "비밀번호를 입력해주세요.");
                return false;
            }
            if (string.IsNullOrEmpty(userName))
            {
                Module_Main.ShowMessageBox("", "이름을 입력해주세요.");
                return false;
            }

            if (string.IsNullOrEmpty(userPhoneNum))
            {
                Module_Main.ShowMessageBox("", "전화번호를 입력해주세요.");
                return false;
            }

            // Compares against the value that passed the duplicate check, so an ID edited
            // afterwards fails here even if the new ID is free. IsChkId is not consulted.
            if (TempId != userId)
            {
                Module_Main.ShowMessageBox("", "아이디 중복확인 후 다시시도 해주세요.");
                return false;
            }
            if (TempEamil != userEmail)
            {
                Module_Main.ShowMessageBox("", "이메일 중복확인 후 다시시도 해주세요.");
                return false;
            }
            if (userPwd != userPwdConfirm)
            {
                Module_Main.ShowMessageBox("", "비밀번호가 일치하지 않습니다.");
                return false;
            }
            if (string.IsNullOrEmpty(userEmail))
            {
                Module_Main.ShowMessageBox("", "이메일을 입력해주세요.");
                return false;
            }


            Regex regex = new Regex(@"^[a-zA-Z0-9!#$%&'*+/=?^_`{|}~-]+(?:\.[a-zA-Z0-9!#$%&'*+/=?^_`{|}~-]+)*@(?:[a-zA-Z0-9](?:[a-zA-Z0-9-]*[a-zA-Z0-9])?\.)+[a-zA-Z0-9](?:[a-zA-Z0-9-]*[a-zA-Z0-9])?$");
            Match match = regex.Match(userEmail);
            string[] temp = userEmail.Split('@');
            if (!match.Success || temp.Length > 2)
            {
                Module_Main.ShowMessageBox("", "이메일 형식으로 입력해 주세요.");
                return false;
            }

            // Phone verification is checked last, so empty or mismatched fields are reported
            // before it.
            if(!IsCert)
            {
                Module_Main.ShowMessageBox("", "인증 후 사용부탁드립니다.");
                return false;
            }

            return true;
        }

        public void SignUpCancel()
        {
            // The answer is read from Module_Main.IsYesNo after the dialog closes. Declining keeps
            // the form, and continuing only changes the page without calling Init.
            Module_Main.ShowMessageBoxYesNo("", "작성한 등록정보는 모두 삭제됩니다. 계속 진행하시겠습니까?");
            if (!Module_Main.IsYesNo)
                return;

            _mainWindowViewModel.VisibleIDX = 0;
        }
    }
}
