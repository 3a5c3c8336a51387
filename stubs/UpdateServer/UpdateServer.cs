// Stand-in for the update server, which cannot be had here. On 127.0.0.1 it serves the files that
// UpdateCheck downloads (UpdateDBBasic.xml, ssUpdaterBasic.exe) from the folder it holds, under
// http://127.0.0.1:<port>/updateBasic/.
// Start: UpdateServer.exe [folder] [port]; the folder defaults to updateBasic beside the exe, the
// port to 8642, the port the program's config points at.
using System;
using System.IO;
using System.Net;
using System.Threading;

namespace UpdateServer
{
    public class UpdateServer
    {
        readonly HttpListener listener = new HttpListener();
        readonly string folder;

        public UpdateServer(string folder, int port)
        {
            this.folder = folder;
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/updateBasic/");
        }

        public void Start()
        {
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            listener.Close();
        }

        void Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                string path = Path.Combine(folder, Path.GetFileName(context.Request.Url.AbsolutePath));
                if (File.Exists(path))
                {
                    byte[] data = File.ReadAllBytes(path);
                    context.Response.ContentLength64 = data.Length;
                    context.Response.OutputStream.Write(data, 0, data.Length);
                }
                else
                {
                    context.Response.StatusCode = 404;
                }
                context.Response.Close();
            }
        }

        static void Main(string[] args)
        {
            string folder = args.Length > 0 ? args[0] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "updateBasic");
            int port = args.Length > 1 ? int.Parse(args[1]) : 8642;
            UpdateServer server = new UpdateServer(folder, port);
            server.Start();
            Console.WriteLine("Update server stand-in: http://127.0.0.1:" + port + "/updateBasic/ serves " + folder + ". Enter stops it.");
            Console.ReadLine();
            server.Stop();
        }
    }
}
