using System;
using System.Globalization;
using System.Windows.Data;

namespace 오픈마켓판매자수집기.View
{
    /// <summary>
    /// 콤보박스 SelectedIndex 바인딩용: 선택 없음(-1)은 뷰모델로 돌려보내지 않는다.
    /// 페이지를 바꿀 때 뷰가 떨어져 나가면서 ItemsSource 가 먼저 비워져 SelectedIndex 가 -1 이 되는데,
    /// 뷰모델은 그 인덱스로 목록을 바로 읽으므로(예: ComboboxList[ComboboxIndex]) -1 을 받으면 안 된다.
    /// </summary>
    public class SelectedIndexConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is int && (int)value < 0)
                return Binding.DoNothing;
            return value;
        }
    }
}
