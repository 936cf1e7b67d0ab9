namespace 오픈마켓판매자수집기
{
    /// <summary>
    /// MainWindowModel 이 CurrentPageViewModel 로 보여주는 페이지
    /// </summary>
    public interface IPageViewModel
    {
        string Name { get; }
    }
}
