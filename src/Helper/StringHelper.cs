using System;

namespace 오픈마켓판매자수집기.Helper
{
    /// <summary>
    /// 문자열 도우미
    /// </summary>
    public static class StringHelper
    {
        /// <summary>
        /// 문자열 구분자로 나눈다 ("yyyy-MM-dd HH:mm:ss" 를 " " 로 나누면 [0] 이 날짜)
        /// </summary>
        public static string[] strSplit(string text, string separator)
        {
            return text.Split(new[] { separator }, StringSplitOptions.None);
        }
    }
}
