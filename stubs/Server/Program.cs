// Stands in for the product's backend, which can't be had: runs the server replacement until
// stopped. `dotnet run --project stubs/Server -- --port 5080`
using System;

namespace Stubs.Server
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            using (var server = BackendServer.Start(args))
            {
                Console.WriteLine("Server replacement listening on " + server.BaseUrl);
                server.WaitForShutdownAsync().GetAwaiter().GetResult();
            }
        }
    }
}
