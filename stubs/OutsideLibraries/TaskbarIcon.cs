// Stand-in for Hardcodet.NotifyIcon.Wpf, which no registry here serves. The program only names the
// type (MainWindowModel.notifyIcon), so the stand-in is a plain element with no tray icon behind it.
using System.Windows;

namespace Hardcodet.Wpf.TaskbarNotification
{
    /// <summary>작업 표시줄 알림 아이콘 자리</summary>
    public class TaskbarIcon : FrameworkElement
    {
    }
}
