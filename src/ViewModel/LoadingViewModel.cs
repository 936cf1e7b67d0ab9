namespace 오픈마켓판매자수집기.ViewModel
{
    /// <summary>
    /// 로딩 페이지 (로그인 요청 중에 보인다)
    /// </summary>
    public class LoadingViewModel : ObservableObject, IPageViewModel
    {
        public string Name => "LoadingViewModel";
    }
}
