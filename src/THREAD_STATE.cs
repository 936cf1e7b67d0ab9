namespace 오픈마켓판매자수집기
{
    /// <summary>
    /// 작업 상태 값 (IsWorking 과 Search 의 idx 로 넘긴다)
    /// </summary>
    public enum THREAD_STATE
    {
        /// <summary>
        /// 검색 시작 / 페이지 이동 전 수집 작업 확인
        /// </summary>
        Working = 1,
        /// <summary>
        /// 추출탭 (지마켓 검색 기본값)
        /// </summary>
        Extract = 4,
        /// <summary>
        /// 쇼핑몰 URL탭 (각 페이지의 idx == 5 분기)
        /// </summary>
        ShopUrl = 5
    }
}
