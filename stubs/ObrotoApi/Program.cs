// Stand-in host program: runs the replacement Obroto API standalone (`dotnet run --project stubs/ObrotoApi [seed.json]`) until Enter or Ctrl+C.
namespace ObrotoApi
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            ApiHost.Start(args.Length > 0 ? args[0] : null);
            Console.WriteLine("Obroto API: " + ApiHost.BaseUrl);
            Console.WriteLine("OBROTO_WEBSERVICE_URL=" + ApiHost.WebServiceUrl);
            Console.WriteLine("OBROTO_WEBURI_PATH=" + ApiHost.WebURIPath);
            var done = new ManualResetEventSlim();
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; done.Set(); };
            new Thread(() => { try { if (Console.ReadLine() != null) done.Set(); } catch { } }) { IsBackground = true }.Start();
            done.Wait();
            ApiHost.Stop();
        }
    }
}
