using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace StandInServers
{
    /// <summary>
    /// Base of the stand-ins that answer HTTP on a loopback port: each request goes to Handle on
    /// the listener's thread.
    /// </summary>
    public abstract class HttpStandInServer : IStandInServer
    {
        private HttpListener listener;

        public abstract string Name { get; }

        protected abstract int Port { get; }

        protected string DataDirectory { get; private set; }

        public virtual void Start(string dataDirectory)
        {
            DataDirectory = dataDirectory;
            listener = new HttpListener();
            listener.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", Port));
            listener.Prefixes.Add(string.Format("http://localhost:{0}/", Port));
            listener.Start();
            Thread thread = new Thread(Serve) { IsBackground = true, Name = Name };
            thread.Start();
        }

        public virtual void Stop()
        {
            listener.Close();
        }

        protected abstract void Handle(HttpListenerContext context);

        protected static string ReadBody(HttpListenerRequest request)
        {
            using (StreamReader reader = new StreamReader(request.InputStream, request.ContentEncoding ?? Encoding.UTF8))
                return reader.ReadToEnd();
        }

        protected static void Answer(HttpListenerContext context, int status, string contentType, string body)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(body ?? string.Empty);
            context.Response.StatusCode = status;
            context.Response.ContentType = contentType;
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        private void Serve()
        {
            while (listener.IsListening)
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
                try
                {
                    Handle(context);
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine(Name + ": " + ex.Message);
                    try
                    {
                        Answer(context, 500, "text/plain", ex.Message);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }
    }
}
