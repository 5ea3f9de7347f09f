// Stand-in for the online-config server (onlineconfig/config.php): a small HTTP server on
// 127.0.0.1 that answers GET /onlineconfig/config.php?appkey=K with the JSON config stored for K
// in its data file (configs.json beside the program), and 404 for an unknown key.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using LitJson;
using UnityEngine;

public static class ConfigServer
{
    const string ConfigPath = "/onlineconfig/config.php";

    static HttpListener listener;
    static Thread thread;
    static JsonData configs;

    /// <summary>The data file: the setting CONFIG_SERVER_DATA, else configs.json beside the program.</summary>
    static string DataFile
    {
        get { return Settings.Get("CONFIG_SERVER_DATA", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "configs.json")); }
    }

    /// <summary>Reads the data file and starts answering on http://127.0.0.1:port/.</summary>
    public static void Start(int port)
    {
        Stop();
        configs = JsonMapper.ToObject(File.ReadAllText(DataFile));
        var httpListener = new HttpListener();
        httpListener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        httpListener.Start();
        listener = httpListener;
        thread = new Thread(() => Serve(httpListener));
        thread.IsBackground = true;
        thread.Name = "ConfigServer";
        thread.Start();
    }

    public static void Stop()
    {
        if (listener == null)
        {
            return;
        }
        var httpListener = listener;
        listener = null;
        httpListener.Close();
        thread.Join(1000);
        thread = null;
    }

    static void Serve(HttpListener httpListener)
    {
        while (true)
        {
            HttpListenerContext context;
            try
            {
                context = httpListener.GetContext();
            }
            catch (Exception)
            {
                // Closing the listener ends the wait.
                return;
            }
            try
            {
                Answer(context);
            }
            catch (Exception exception)
            {
                Console.WriteLine("[config server] " + exception.Message);
            }
        }
    }

    static void Answer(HttpListenerContext context)
    {
        HttpListenerRequest request = context.Request;
        string appkey = request.QueryString["appkey"];
        int status = 404;
        string body = "";
        if (request.HttpMethod == "GET" && request.Url.AbsolutePath == ConfigPath && appkey != null
            && configs.IsObject && configs.ContainsKey(appkey))
        {
            status = 200;
            body = configs[appkey].ToJson();
        }
        byte[] bytes = Encoding.UTF8.GetBytes(body);
        HttpListenerResponse response = context.Response;
        response.StatusCode = status;
        response.ContentType = "application/json; charset=utf-8";
        response.ContentLength64 = bytes.Length;
        response.OutputStream.Write(bytes, 0, bytes.Length);
        response.Close();
    }
}
