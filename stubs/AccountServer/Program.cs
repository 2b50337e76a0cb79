// Stand-in of the company's account server (https://api.service.example/api/...): a console program on
// 127.0.0.1 that answers the endpoints the game calls, keeps accounts, sessions and devices in memory and
// prints what it does. Errors the game handles are HTTP 400 {"code":N}; an unknown X-Token is HTTP 401.
//   dotnet run --project stubs/AccountServer -- [PORT]      (default 5080; 0 = a free port)
// Its first line is the URL it listens on; the sign-in code it would e-mail is printed as "code EMAIL CODE".
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace AccountServer
{
    /// <summary>
    /// Handles one request at a time in Main's loop and routes it in answer by method and path; all
    /// state lives in static collections and is lost when the program ends. Sign-in goes in order:
    /// session/reset stores a six-digit code for a known email, session accepts that code once as
    /// the password and then removes it, and newSession maps a fresh token to the email and a
    /// refresh value. A refresh needs the old token and its refresh value and replaces that token;
    /// a PUT on user replaces the whole stored account with the body, keeping the session's email.
    /// </summary>
    public static class Program
    {
        // The Samsung tablets the server knows (the device list of the unlock on an unknown Samsung).
        private const string SAMSUNG_DEVICES = "[" +
            "{\"widthResolution\":1920,\"heightResolution\":1200,\"device\":\"samsungsm-t580\",\"brand\":\"samsung\",\"os\":\"android\",\"name\":\"Galaxy Tab A 10.1\",\"pixelWidth\":0.1133,\"pixelHeight\":0.1133,\"requests\":1,\"status\":0,\"statusSN\":0,\"statusSL\":0,\"statusKK\":0,\"statusSLlow\":0}," +
            "{\"widthResolution\":2560,\"heightResolution\":1600,\"device\":\"samsungsm-t865\",\"brand\":\"samsung\",\"os\":\"android\",\"name\":\"Galaxy Tab S6\",\"pixelWidth\":0.0852,\"pixelHeight\":0.0852,\"requests\":1,\"status\":0,\"statusSN\":0,\"statusSL\":0,\"statusKK\":0,\"statusSLlow\":0}," +
            "{\"widthResolution\":1280,\"heightResolution\":800,\"device\":\"samsungsm-t280\",\"brand\":\"samsung\",\"os\":\"android\",\"name\":\"Galaxy Tab A 7.0\",\"pixelWidth\":0.1181,\"pixelHeight\":0.1181,\"requests\":1,\"status\":1,\"statusSN\":1,\"statusSL\":1,\"statusKK\":1,\"statusSLlow\":1}]";

        private static readonly Dictionary<string, JsonObject> users = new Dictionary<string, JsonObject>();
        private static readonly Dictionary<string, string> codes = new Dictionary<string, string>();
        private static readonly Dictionary<string, (string email, string refresh)> sessions = new Dictionary<string, (string, string)>();
        private static readonly List<JsonObject> devices = JsonNode.Parse(SAMSUNG_DEVICES).AsArray().Select(d => d.AsObject()).ToList();
        private static readonly Random random = new Random();

        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 5080;
            if (port == 0)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            Console.WriteLine("http://127.0.0.1:" + port);
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
                (int status, string reply) = answer(context.Request.HttpMethod, context.Request.Url.AbsolutePath, context.Request.Headers["X-Token"], body);
                Console.WriteLine(context.Request.HttpMethod + " " + context.Request.Url.AbsolutePath + " -> " + status + " " + reply);
                byte[] bytes = Encoding.UTF8.GetBytes(reply);
                context.Response.StatusCode = status;
                context.Response.ContentType = "application/json";
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        private static (int, string) answer(string _method, string _path, string _token, string _body)
        {
            JsonObject json = null;
            try { json = string.IsNullOrEmpty(_body) ? new JsonObject() : JsonNode.Parse(_body) as JsonObject; }
            catch (Exception) { return error(400, -1, "Body is not JSON"); }
            string email = (string)json?["email"] ?? "";
            string[] segments = _path.Trim('/').Split('/');
            switch (_method + " " + _path)
            {
                case "POST /api/session/":
                    if (!isEmailValid(email)) return error(400, 401, "Email unavailable");
                    if (!users.ContainsKey(email)) return error(400, 102, "No account for this email");
                    if (!codes.TryGetValue(email, out string code) || code != (string)json["password"]) return error(400, 203, "Bad password");
                    codes.Remove(email);
                    return (200, newSession(email));
                case "POST /api/session/reset/":
                    if (!users.ContainsKey(email)) return error(400, 102, "No account for this email");
                    codes[email] = random.Next(100000, 1000000).ToString();
                    Console.WriteLine("code " + email + " " + codes[email]);
                    return (200, "{}");
                case "POST /api/session/refresh/":
                    if (_token == null || !sessions.TryGetValue(_token, out var session) || session.refresh != (string)json["refresh"]) return error(401, -1, "Invalid session");
                    sessions.Remove(_token);
                    return (200, newSession(session.email));
                case "POST /api/user/":
                    if (!isEmailValid(email)) return error(400, 401, "Email unavailable");
                    if (users.ContainsKey(email)) return error(400, 104, "Account already exists");
                    users[email] = new JsonObject { ["email"] = email, ["products"] = new JsonArray(), ["children"] = new JsonArray(), ["devices"] = new JsonArray() };
                    Console.WriteLine("account " + email + " created");
                    return (201, newSession(email));
                case "GET /api/user/":
                case "PUT /api/user/":
                    if (_token == null || !sessions.TryGetValue(_token, out var owner)) return error(401, -1, "Invalid token");
                    if (_method == "PUT")
                    {
                        json["email"] = owner.email;
                        json.Remove("token");
                        json.Remove("refresh");
                        users[owner.email] = json;
                        Console.WriteLine("account " + owner.email + " saved: " + count(json, "children", "firstName") + "; "
                            + count(json, "devices", "device") + "; " + count(json, "products", "typeString"));
                    }
                    return (200, users[owner.email].ToJsonString());
                case "POST /api/device/":
                    devices.Add(json);
                    Console.WriteLine("device " + (string)json["device"] + " added");
                    return (201, json.ToJsonString());
            }
            if (_method == "GET" && segments.Length == 3 && segments[1] == "device")
                return (200, new JsonArray(devices.Where(d => (string)d["brand"] == segments[2]).Select(d => d.DeepClone()).ToArray()).ToJsonString());
            if (_method == "GET" && segments.Length == 5 && segments[1] == "device")
            {
                JsonObject device = devices.FirstOrDefault(d => (string)d["device"] == segments[2]
                    && d["widthResolution"]?.ToString() == segments[3] && d["heightResolution"]?.ToString() == segments[4]);
                return device == null ? error(400, 301, "Device not in DataBase") : (200, device.ToJsonString());
            }
            return error(404, -1, "Not found");
        }

        /// <summary>A well-formed address, not at a reserved .invalid or .test domain (those are refused as unavailable).</summary>
        private static bool isEmailValid(string _email)
        {
            return Regex.IsMatch(_email, @"^[^@\s]+@[^@\s]+\.[^@\s]+$") && !_email.EndsWith(".invalid") && !_email.EndsWith(".test");
        }

        private static string newSession(string _email)
        {
            string token = Guid.NewGuid().ToString("N"), refresh = Guid.NewGuid().ToString("N");
            sessions[token] = (_email, refresh);
            return new JsonObject { ["token"] = token, ["refresh"] = refresh }.ToJsonString();
        }

        private static (int, string) error(int _status, int _code, string _message)
        {
            return (_status, new JsonObject { ["code"] = _code, ["message"] = _message }.ToJsonString());
        }

        private static string count(JsonObject _user, string _list, string _field)
        {
            JsonArray items = _user[_list] as JsonArray ?? new JsonArray();
            return items.Count + " " + _list + " [" + string.Join(", ", items.Select(i => (string)i?[_field])) + "]";
        }
    }
}
