using System.Windows;
using System.Windows.Input;

namespace 오픈마켓판매자수집기
{
    /// <summary>
    /// 메인 창: Module_Main._MainWindow 를 먼저 설정하고 MainWindowModel 을 DataContext 로 만든다
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
            Module_Main._MainWindow = this;
            DataContext = new MainWindowModel();
            SizeChanged += (s, e) => ((MainWindowModel)DataContext).ChangeSizeCommand.Execute(null);
        }

        /// <summary>
        /// 제목 표시줄을 끌어 창을 옮긴다
        /// </summary>
        void TitleBar_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }
    }
}
