using System.Windows;

namespace 오픈마켓판매자수집기.View
{
    /// <summary>
    /// DataGridColumn 처럼 시각적 트리 밖에 있는 요소가 뷰의 DataContext 에 바인딩할 수 있게 한다
    /// (리소스에 두고 Data="{Binding}" 으로 DataContext 를 받는다)
    /// </summary>
    public class BindingProxy : Freezable
    {
        public static readonly DependencyProperty DataProperty =
            DependencyProperty.Register("Data", typeof(object), typeof(BindingProxy), new UIPropertyMetadata(null));

        public object Data
        {
            get { return GetValue(DataProperty); }
            set { SetValue(DataProperty, value); }
        }

        protected override Freezable CreateInstanceCore()
        {
            return new BindingProxy();
        }
    }
}
