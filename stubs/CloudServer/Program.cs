// Stand-in for the cloud backend: starts the local cloud server on 127.0.0.1 at the configured port.
namespace CloudServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            CloudServerApp.Create(args).Run();
        }
    }
}
