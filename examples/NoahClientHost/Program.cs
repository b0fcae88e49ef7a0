// The host's part: start the client core, print its instance id, wait until stopped, stop it.
// Usage: NoahClientHost.exe [server name] [server port]
using System;
using Privevex.Noah.ClientCore;
using Privevex.Noah.ClientIF;

namespace NoahClientHost
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var app = new ClientApp();
            INoahClient client;
            int id;
            if (!app.Start(args, out client, out id))
            {
                Console.Error.WriteLine("NOAH client core could not start");
                return 1;
            }
            Console.WriteLine("NOAH client core started, instance " + id);
            Console.In.ReadLine();
            app.Stop();
            return 0;
        }
    }
}
