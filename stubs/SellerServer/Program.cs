// 판매자 서버 대용: 구할 수 없는 제작사 서버(/lib/control.siso)를 대신하는 작은 콘솔 프로그램.
// 실행: mono SellerServer.exe PORT  (데이터는 실행 파일 옆의 sellerdata.json)
using System;
using System.IO;
using System.Threading;

namespace SellerServer
{
    /// <summary>
    /// 명령줄의 포트로 서버를 띄우고 끝날 때까지 기다린다
    /// </summary>
    public static class Program
    {
        #region Main

        public static void Main(string[] args)
        {
            int port;
            if (args.Length < 1 || !int.TryParse(args[0], out port))
            {
                Console.WriteLine("사용법: SellerServer.exe PORT");
                return;
            }

            string dataFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sellerdata.json");
            Server server = new Server(port, dataFile);
            server.Start();
            Console.WriteLine("판매자 서버 대용이 포트 {0} 에서 응답합니다.", port);
            Thread.Sleep(Timeout.Infinite);
        }

        #endregion
    }
}
