// 테스트 공용 준비: 판매자 서버 대용을 테스트 프로세스 안에서 빈 루프백 포트로 띄우고, 모든 웹 요청이 그리로 가게 프록시를 맞춘다.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Xunit;

namespace Tests
{
    /// <summary>
    /// 서버 대용 한 개를 모든 테스트가 함께 쓴다 (프록시 설정이 전역이라 한 컬렉션에서 차례로 돈다)
    /// </summary>
    public class ServerFixture : IDisposable
    {
        #region 필드

        public readonly int Port;
        readonly SellerServer.Server server;

        #endregion

        #region 시작 / 정지

        public ServerFixture()
        {
            Port = FreePort();
            server = new SellerServer.Server(Port, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sellerdata.json"));
            server.Start();
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + Port);
        }

        public void Dispose()
        {
            server.Stop();
        }

        /// <summary>
        /// 지금 아무도 듣지 않는 루프백 포트
        /// </summary>
        public static int FreePort()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        #endregion
    }

    [CollectionDefinition("server")]
    public class ServerCollection : ICollectionFixture<ServerFixture> { }
}
