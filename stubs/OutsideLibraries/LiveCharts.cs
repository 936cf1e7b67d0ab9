// Stand-in for the LiveCharts 0.9 library (LiveCharts, LiveCharts.Wpf), which no registry here serves.
// It keeps only the members the program calls. It is a renderer's stand-in: the chart control lists
// each series' title and value as text and draws nothing more.
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using LiveCharts.Definitions.Series;
using LiveCharts.Helpers;

namespace LiveCharts
{
    /// <summary>차트에 그릴 시리즈 목록</summary>
    public class SeriesCollection : ObservableCollection<ISeriesView>
    {
    }

    /// <summary>시리즈 한 개의 값 목록</summary>
    public class ChartValues<T> : ObservableCollection<T>
    {
    }

    /// <summary>라벨을 만들 때 넘기는 점 (RowSeries 에서 X 가 값)</summary>
    public class ChartPoint
    {
        public double X { get; set; }
    }
}

namespace LiveCharts.Defaults
{
    /// <summary>값이 바뀔 수 있는 숫자 한 개</summary>
    public class ObservableValue
    {
        public ObservableValue(double value)
        {
            Value = value;
        }

        public double Value { get; set; }
    }
}

namespace LiveCharts.Definitions.Series
{
    /// <summary>차트가 읽는 시리즈의 모양</summary>
    public interface ISeriesView
    {
        string Title { get; }
        System.Collections.IEnumerable Values { get; }
        Func<ChartPoint, string> LabelPoint { get; }
    }
}

namespace LiveCharts.Helpers
{
    /// <summary>시리즈의 라벨 글자를 만든다</summary>
    public static class SeriesLabels
    {
        /// <summary>값의 합을 X 로 넘겨 LabelPoint 로 만들고, 없으면 "제목(값)"</summary>
        public static string Label(ISeriesView series)
        {
            double x = 0;
            if (series.Values != null)
                x = series.Values.Cast<object>().Sum(v => v is LiveCharts.Defaults.ObservableValue ? ((LiveCharts.Defaults.ObservableValue)v).Value : Convert.ToDouble(v));
            ChartPoint point = new ChartPoint { X = x };
            return series.LabelPoint != null ? series.LabelPoint(point) : string.Format("{0}({1})", series.Title, x);
        }
    }
}

namespace LiveCharts.Wpf
{
    /// <summary>가로 막대 시리즈 (그리는 속성은 보관만 한다)</summary>
    public class RowSeries : ISeriesView
    {
        public string Title { get; set; }
        public System.Collections.IEnumerable Values { get; set; }
        public Func<ChartPoint, string> LabelPoint { get; set; }
        public bool DataLabels { get; set; }
        public FontWeight FontWeight { get; set; }
        public double StrokeThickness { get; set; }
        public Brush Stroke { get; set; }
        public double RowPadding { get; set; }
        public Brush Foreground { get; set; }

        public override string ToString()
        {
            return SeriesLabels.Label(this);
        }
    }

    /// <summary>차트 컨트롤: Series 의 각 시리즈를 "제목(값)" 한 줄씩 보여준다</summary>
    public class CartesianChart : ItemsControl
    {
        public static readonly DependencyProperty SeriesProperty = DependencyProperty.Register(
            "Series", typeof(SeriesCollection), typeof(CartesianChart),
            new PropertyMetadata(null, (d, e) => ((CartesianChart)d).ItemsSource = (SeriesCollection)e.NewValue));

        public SeriesCollection Series
        {
            get { return (SeriesCollection)GetValue(SeriesProperty); }
            set { SetValue(SeriesProperty, value); }
        }
    }
}
