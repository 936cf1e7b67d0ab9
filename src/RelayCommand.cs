/*
 * Adapts a delegate pair to ICommand. Re-checking CanExecute is left to WPF's CommandManager,
 * which raises RequerySuggested on input and focus changes.
 */
using System;
using System.Windows.Input;

namespace 오픈마켓판매자수집기
{
    /// <summary>
    /// 뷰의 명령을 뷰모델의 메서드로 넘기는 ICommand
    /// </summary>
    public class RelayCommand : ICommand
    {
        readonly Action<object> _execute;
        readonly Predicate<object> _canExecute;

        /// <summary>
        /// A null canExecute leaves the command always enabled. A null execute is rejected here, so
        /// Execute never calls null.
        /// </summary>
        public RelayCommand(Action<object> execute, Predicate<object> canExecute = null)
        {
            if (execute == null) throw new ArgumentNullException("execute");
            _execute = execute;
            _canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object parameter)
        {
            return _canExecute == null || _canExecute(parameter);
        }

        public void Execute(object parameter)
        {
            _execute(parameter);
        }
    }
}
