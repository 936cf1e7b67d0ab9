using System.Windows;

namespace 오픈마켓판매자수집기
{
    /// <summary>
    /// 프로그램 시작 (StartupUri: MainWindow)
    /// </summary>
    public partial class App : Application
    {
    }
}
