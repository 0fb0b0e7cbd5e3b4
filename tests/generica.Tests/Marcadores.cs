using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace generica.Tests
{
    /// <summary>
    /// The leaderboard replacement of stubs/dreamlo on a free port of this machine, and the app
    /// pointed at it through the proxy setting.
    /// </summary>
    public sealed class Marcadores : IDisposable
    {
        readonly Process proceso;
        readonly HttpClient cliente = new HttpClient(new HttpClientHandler() { UseProxy = false });
        readonly string raiz;

        /// <summary>
        /// The lines it has printed: the calls it served.
        /// </summary>
        public readonly System.Collections.Concurrent.ConcurrentQueue<string> Llamadas = new System.Collections.Concurrent.ConcurrentQueue<string>();

        public Marcadores()
        {
            TcpListener libre = new TcpListener(IPAddress.Loopback, 0);
            libre.Start();
            int puerto = ((IPEndPoint)libre.LocalEndpoint).Port;
            libre.Stop();

            proceso = Process.Start(new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "dreamlo.dll") + " " + puerto)
            {
                RedirectStandardOutput = true
            });
            // It says when it listens, then each call: its output is read to the end.
            TaskCompletionSource<bool> escucha = new TaskCompletionSource<bool>();
            proceso.OutputDataReceived += (s, e) => { Llamadas.Enqueue(e.Data); escucha.TrySetResult(true); };
            proceso.BeginOutputReadLine();
            escucha.Task.Wait();
            raiz = "http://127.0.0.1:" + puerto + "/lb/";
            HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + puerto);
        }

        public void Anadir(string tabla, string nombre, int puntos)
        {
            Pedir("DREAMLO_PRIVATE_KEY_" + tabla + "/add/" + nombre + "/" + puntos);
        }

        /// <summary>
        /// The names and scores of a table, best first, as "name score" lines.
        /// </summary>
        public string Tabla(string tabla)
        {
            JToken leaderboard = JObject.Parse(Pedir("DREAMLO_PUBLIC_KEY_" + tabla + "/json"))["dreamlo"]["leaderboard"];
            if (leaderboard.Type == JTokenType.Null)
            {
                return "";
            }
            JToken entry = leaderboard["entry"];
            JArray entradas = entry as JArray ?? new JArray(entry);
            return string.Join("\n", entradas.Select(e => e["name"] + " " + e["score"]));
        }

        string Pedir(string ruta)
        {
            return cliente.GetStringAsync(raiz + ruta).Result;
        }

        public void Dispose()
        {
            proceso.Kill();
            HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:9");
        }
    }
}
