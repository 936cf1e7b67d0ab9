using Microsoft.Win32;

namespace 오픈마켓판매자수집기
{
    /// <summary>
    /// 레지스트리 값 읽기
    /// </summary>
    public static class Module_Registry
    {
        /// <summary>
        /// 현재 사용자의 프로그램 키(HKCU\Software\오픈마켓판매자수집기)의 CLASS 값을 MainWindowModel.Classname 으로 읽는다.
        /// 값이 없으면 "marketdbpro" 그대로 둔다
        /// </summary>
        public static void ClassesReadRegKey()
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(@"Software\오픈마켓판매자수집기"))
            {
                string value = key?.GetValue("CLASS") as string;
                if (!string.IsNullOrEmpty(value))
                    MainWindowModel.Classname = value;
            }
        }
    }
}
