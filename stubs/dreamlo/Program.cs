// Small working replacement of the online leaderboard service that Clases/Records.cs calls (it
// can't be had here): seven score tables kept in memory, served over HTTP on this machine, also
// to requests sent to it as an HTTP proxy.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using Newtonsoft.Json;

namespace dreamlo
{
    class Entrada
    {
        public string Nombre;
        public int Puntos;
        public int Segundos;
        public DateTime Fecha;
    }

    class Programa
    {
        // Each table by its private key, and the public key that reads it.
        static readonly Dictionary<string, List<Entrada>> TablaPrivada = new Dictionary<string, List<Entrada>>();
        static readonly Dictionary<string, List<Entrada>> TablaPublica = new Dictionary<string, List<Entrada>>();

        static void Main(string[] args)
        {
            int puerto = args.Length > 0 ? int.Parse(args[0]) : 8085;

            foreach (string linea in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "tablas.txt")))
            {
                string[] claves = linea.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (claves.Length == 2 && !linea.StartsWith("#"))
                {
                    List<Entrada> tabla = new List<Entrada>();
                    TablaPrivada[claves[0]] = tabla;
                    TablaPublica[claves[1]] = tabla;
                }
            }

            // Host * takes the requests sent as to a proxy too, whose line names the whole address.
            HttpListener servidor = new HttpListener();
            servidor.Prefixes.Add("http://*:" + puerto + "/");
            servidor.Start();
            Console.WriteLine("Leaderboards on http://127.0.0.1:" + puerto + "/");

            while (true)
            {
                HttpListenerContext contexto = servidor.GetContext();
                string respuesta;
                int estado = 200;
                lock (TablaPrivada)
                {
                    respuesta = Responder(contexto.Request.Url.AbsolutePath.Split('/').Select(Uri.UnescapeDataString).ToArray());
                }
                if (respuesta == null)
                {
                    estado = 404;
                    respuesta = "";
                }
                Console.WriteLine(contexto.Request.HttpMethod + " " + contexto.Request.Url + " " + estado);
                byte[] datos = Encoding.UTF8.GetBytes(respuesta);
                contexto.Response.StatusCode = estado;
                contexto.Response.ContentLength64 = datos.Length;
                contexto.Response.OutputStream.Write(datos, 0, datos.Length);
                contexto.Response.Close();
            }
        }

        /// <summary>
        /// The path is /lb/{key}/{call}/...; an unknown key or call answers null.
        /// </summary>
        static string Responder(string[] ruta)
        {
            if (ruta.Length < 4 || ruta[1] != "lb")
            {
                return null;
            }
            string clave = ruta[2];

            if (TablaPrivada.TryGetValue(clave, out List<Entrada> tabla))
            {
                if (ruta[3] == "add" && ruta.Length >= 6)
                {
                    tabla.RemoveAll(e => e.Nombre == ruta[4]);
                    // The text segment that dreamlo's add accepts after the seconds is ignored, so
                    // the json answer always carries an empty text, unlike dreamlo, which stores
                    // and returns it.
                    tabla.Add(new Entrada()
                    {
                        Nombre = ruta[4],
                        Puntos = int.Parse(ruta[5]),
                        Segundos = ruta.Length > 6 ? int.Parse(ruta[6]) : 0,
                        Fecha = DateTime.Now
                    });
                    return "OK";
                }
                if (ruta[3] == "delete" && ruta.Length >= 5)
                {
                    tabla.RemoveAll(e => e.Nombre == ruta[4]);
                    return "OK";
                }
            }

            if (TablaPublica.TryGetValue(clave, out tabla))
            {
                List<Entrada> ordenada = tabla.OrderByDescending(e => e.Puntos).ThenBy(e => e.Segundos).ToList();
                CultureInfo en = new CultureInfo("en-US");

                if (ruta[3] == "json")
                {
                    var entradas = ordenada.Select(e => new
                    {
                        name = e.Nombre,
                        score = e.Puntos.ToString(),
                        seconds = e.Segundos.ToString(),
                        text = "",
                        date = e.Fecha.ToString(en)
                    }).ToList();
                    // One entry is sent alone, not in a list; none, as a null leaderboard.
                    object entry = entradas.Count == 1 ? (object)entradas[0] : entradas;
                    object leaderboard = entradas.Count == 0 ? null : new { entry };
                    return JsonConvert.SerializeObject(new { dreamlo = new { leaderboard } });
                }
                if (ruta[3] == "pipe-get" && ruta.Length >= 5)
                {
                    int posicion = ordenada.FindIndex(e => e.Nombre == ruta[4]);
                    if (posicion < 0)
                    {
                        return "";
                    }
                    Entrada e = ordenada[posicion];
                    return e.Nombre + "|" + e.Puntos + "|" + e.Segundos + "||" + e.Fecha.ToString(en) + "|" + posicion;
                }
            }
            return null;
        }
    }
}
