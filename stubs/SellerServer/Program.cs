// placeholder until the replacement server is written
namespace SellerServer { static class Program { static void Main(string[] args) { } } }
