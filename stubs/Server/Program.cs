// Stand-in for the game's server, which isn't here. It is not that server: a plain one on loopback
// that answers the form posts the scripts send, each on its own path, keeping what they store in
// memory. Any other request, a proxied one too, gets 200 and a short body.
// Start: dotnet run --project stubs/Server -- [PORT]   (5080 when not given)
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

GameServer.Start(args.Length > 0 ? int.Parse(args[0]) : 5080).WaitForShutdown();

public static class GameServer
{
    /// <summary>Starts a server on 127.0.0.1 (port 0 picks a free one); its address is in Urls.</summary>
    public static WebApplication Start(int port)
    {
        WebApplicationBuilder builder = WebApplication.CreateSlimBuilder();
        builder.Logging.ClearProviders();
        builder.WebHost.UseUrls("http://127.0.0.1:" + port);
        WebApplication app = builder.Build();
        HashSet<string> keys = new HashSet<string>();
        HashSet<string> users = new HashSet<string>();
        Dictionary<(string, string), string> values = new Dictionary<(string, string), string>();
        app.Run(async context =>
        {
            IFormCollection form = context.Request.HasFormContentType ? await context.Request.ReadFormAsync() : FormCollection.Empty;
            string Field(string name) => form[name].ToString();
            string Value()
            {
                if (!keys.Contains(Field("KeyApp")))
                    return "#ERROR KeyApp";
                if (context.Request.Path == "/get")
                    return values.GetValueOrDefault((Field("username"), Field("tag")), "");
                values[(Field("username"), Field("tag"))] = Field("value");
                return "OK";
            }
            string reply;
            lock (keys)
                reply = context.Request.Path.Value switch
                {
                    "/keyapp" => keys.Add(Field("KeyApp")) ? "utworzono nowy KeyApp." : "the KeyApp does exist!",
                    "/register" => users.Add(Field("username")) ? "Rejestracja przebiegła pomyślnie." : "Gracz o takiej nazwie użytkownika już istnieje.",
                    "/get" or "/set" => Field("IdPost") + "\n" + Field("tag") + "\n" + Value() + "\n",
                    "/date" => DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                    _ => "ok",
                };
            Console.WriteLine("server: " + context.Request.Method + " " + context.Request.Path + " "
                + string.Join("&", form.Select(f => f.Key + "=" + f.Value)) + " -> " + reply.Replace("\n", "\\n"));
            await context.Response.WriteAsync(reply);
        });
        app.StartAsync().GetAwaiter().GetResult();
        Console.WriteLine("server: listening on " + app.Urls.First());
        return app;
    }
}
