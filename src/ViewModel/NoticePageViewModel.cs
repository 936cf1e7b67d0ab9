/*
 * Holds the notice page's post list and opens a chosen post's link. Init fetches posts through
 * ApiHelper.GetBoardItemDataList1 and replaces BoardList. The list stays empty until Init runs,
 * because the constructor only stores the MainWindowModel. GotoLinkCommand passes the bound
 * BoardItemData to GotoLink.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Windows.Input;
using 오픈마켓판매자수집기.Helper;
using 오픈마켓판매자수집기.Model;

namespace 오픈마켓판매자수집기.ViewModel
{
    /// <summary>
    /// 공지사항 페이지: 게시글 목록과 글 링크
    /// </summary>
    public class NoticePageViewModel : ObservableObject, IPageViewModel
    {
        public string Name => "NoticePageViewModel";

        MainWindowModel _mainWindowModel;

        ICommand _GotoLinkCommand;
        ObservableCollection<BoardItemData> _BoardList = new ObservableCollection<BoardItemData>();

        public NoticePageViewModel(MainWindowModel mainWindowModel)
        {
            _mainWindowModel = mainWindowModel;
        }

        /// <summary>
        /// 게시글 목록
        /// </summary>
        public ObservableCollection<BoardItemData> BoardList { get { return _BoardList; } set { _BoardList = value; OnPropertyChanged("BoardList"); } }

        /// <summary>
        /// 게시글 링크 열기 Command (param: BoardItemData)
        /// </summary>
        public ICommand GotoLinkCommand
        {
            get
            {
                if (_GotoLinkCommand == null)
                    _GotoLinkCommand = new RelayCommand(param => GotoLink(param as BoardItemData));
                return _GotoLinkCommand;
            }
        }

        /// <summary>
        /// 서버에서 게시글 목록을 읽는다 (실패하면 목록을 비운다)
        /// </summary>
        public void Init()
        {
            RepData data = ApiHelper.GetBoardItemDataList1();
            // A null reply becomes an empty list; otherwise resultData is cast to
            // List<BoardItemData>. A new collection goes through the setter so PropertyChanged
            // fires for BoardList.
            BoardList = new ObservableCollection<BoardItemData>(data == null ? new List<BoardItemData>() : (List<BoardItemData>)data.resultData);
        }

        void GotoLink(BoardItemData item)
        {
            // A null item or an empty href does nothing. Any exception from Process.Start is
            // swallowed, so a link that cannot be opened leaves the page as it was.
            if (item == null || string.IsNullOrEmpty(item.href)) return;
            try
            {
                Process.Start(item.href);
            }
            catch { }
        }
    }
}
