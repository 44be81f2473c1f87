// Starts the stand-in of the JalvoVik service: dotnet run --project stubs/JalvoVik [-- PREFIX [ACCOUNTS]]
using System;
using System.IO;

namespace JalvoVik
{
    /// <summary>
    /// Serves the stand-in on PREFIX (default http://127.0.0.1:5080/api/) with the ACCOUNTS file
    /// (default accounts.json beside the exe) until the process ends.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            string prefix = args.Length > 0 ? args[0] : "http://127.0.0.1:5080/api/";
            string accounts = args.Length > 1 ? args[1] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "accounts.json");
            var service = new Service(prefix, accounts);
            service.Start();
            Console.WriteLine("JalvoVik stand-in listening on " + prefix);
            service.Serve();
        }
    }
}
