namespace 오픈마켓판매자수집기.Modules
{
    /// <summary>
    /// 프로그램 설정 파일의 내용 (Module_Main.ReadEnvironmentInfo 가 읽고, 로그인이 다시 쓴다)
    /// </summary>
    public class EnvironmentInfo
    {
        /// <summary>
        /// 아이디 저장(자동 로그인) 여부
        /// </summary>
        public bool AutoLogin { get; set; }

        /// <summary>
        /// 저장된 로그인 아이디
        /// </summary>
        public string UserID { get; set; } = "";
    }
}
