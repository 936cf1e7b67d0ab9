using System.Windows.Input;
using 오픈마켓판매자수집기.Helper;

namespace 오픈마켓판매자수집기.ViewModel
{
    /// <summary>
    /// 마이페이지: 아이디, 이름, 사용 만료일과 결제하기 버튼
    /// </summary>
    public class MyPageViewModel : ObservableObject, IPageViewModel
    {
        public string Name => "MyPageViewModel";

        MainWindowModel _mainWindowModel;

        ICommand _PayCommand;
        string _UserName = "";
        string _UserId = "";
        string _EndDate = "";

        public MyPageViewModel(MainWindowModel mainWindowModel)
        {
            _mainWindowModel = mainWindowModel;
        }

        /// <summary>
        /// 이름 (MainWindowModel 이 방문할 때마다 넣는다. 그때 아이디와 만료일도 새로 읽는다)
        /// </summary>
        public string UserName
        {
            get { return _UserName; }
            set
            {
                _UserName = value;
                OnPropertyChanged("UserName");
                UserId = Module_Main.Hello_Id;
                EndDate = StringHelper.strSplit(Module_Main.EndDateTime, " ")[0];
            }
        }

        /// <summary>
        /// 아이디
        /// </summary>
        public string UserId { get { return _UserId; } set { _UserId = value; OnPropertyChanged("UserId"); } }

        /// <summary>
        /// 사용 만료일
        /// </summary>
        public string EndDate { get { return _EndDate; } set { _EndDate = value; OnPropertyChanged("EndDate"); } }

        /// <summary>
        /// 결제하기 Command
        /// </summary>
        public ICommand PayCommand
        {
            get
            {
                if (_PayCommand == null)
                    _PayCommand = new RelayCommand(param => _mainWindowModel.PaymentShow());
                return _PayCommand;
            }
        }
    }
}
