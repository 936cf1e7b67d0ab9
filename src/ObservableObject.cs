using System.ComponentModel;

namespace 오픈마켓판매자수집기
{
    /// <summary>
    /// 바인딩되는 뷰모델과 모델의 기반 클래스 (속성 변경 알림)
    /// </summary>
    public class ObservableObject : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// 속성 변경 알림
        /// </summary>
        public void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// 속성 변경 알림 (OnPropertyChanged 와 같음)
        /// </summary>
        public void RaisePropertyChanged(string propertyName)
        {
            OnPropertyChanged(propertyName);
        }
    }
}
