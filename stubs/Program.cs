/*
 * Stand-in for the TAC Client Services service, which is not part of this repository. It listens
 * on http://127.0.0.1:<port>/, answers POST /v0/HealthCheck/ with a HeartbeatDto filled from its
 * settings and its assembly version, answers other requests with 404, and writes 1 to ready.dat
 * in the folder it is given once it listens.
 * Usage: ServiceStandIn.exe <port> <folder of ready.dat>
 */
using System;
using System.Configuration;
using System.IO;
using System.Net;
using System.Reflection;
using System.Text;
using BelvoVik.Tac.ClientServices.Host.Install;
using Newtonsoft.Json;

namespace BelvoVik.Tac.ClientServices.StandIn
{
    internal static class Program
    {
        private static void Main(string[] args)
        {
            string version = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            HeartbeatDto heartbeat = new HeartbeatDto
            {
                ProductName = ConfigurationManager.AppSettings["ProductName"],
                CoreVersion = version,
                Status = "Running",
                ContractVersion = ConfigurationManager.AppSettings["ContractVersion"],
                HostCoreVersion = version,
                HostVersion = version,
            };
            byte[] body = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(heartbeat));
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + int.Parse(args[0]) + "/");
            listener.Start();
            File.WriteAllText(Path.Combine(args[1], "ready.dat"), "1");
            Console.WriteLine("Listening on " + string.Join(", ", listener.Prefixes));

            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                using (HttpListenerResponse response = context.Response)
                {
                    Console.WriteLine(context.Request.HttpMethod + " " + context.Request.Url);
                    if (context.Request.HttpMethod != "POST" || context.Request.Url.AbsolutePath != "/v0/HealthCheck/")
                    {
                        response.StatusCode = 404;
                        continue;
                    }

                    response.ContentType = "application/json";
                    response.OutputStream.Write(body, 0, body.Length);
                }
            }
        }
    }
}
