// Stand-in for the CDN's purge API server: checks signatures for one account, keeps purge requests
// in memory, purges nothing.
using System.Collections.Concurrent;
using System.Security.Cryptography;
using System.Text;
using Microsoft.AspNetCore.Http.Extensions;

PurgeApi.Create(args).Run();

public static class PurgeApi
{
    public static WebApplication Create(string[] args)
    {
        WebApplication app = WebApplication.Create(args);
        string user = app.Configuration["User"];
        byte[] key = Convert.FromHexString(app.Configuration["SharedKey"]);
        ConcurrentDictionary<string, string> requests = new();
        int count = 0;
        app.Use(async (context, next) =>
        {
            HttpRequest request = context.Request;
            string body = await new StreamReader(request.Body).ReadToEndAsync();
            byte[] data = Encoding.UTF8.GetBytes(request.Method + request.GetEncodedUrl() + request.Headers["X-LLNW-Security-Timestamp"] + body);
            if (request.Headers["X-LLNW-Security-Principal"] != user || request.Headers["X-LLNW-Security-Token"] != Convert.ToHexStringLower(HMACSHA256.HashData(key, data)))
            {
                context.Response.StatusCode = 401;
                return;
            }
            context.Items["body"] = body;
            await next();
        });
        RouteGroupBuilder api = app.MapGroup("/purge-api/v1");
        api.MapGet("/purgeEntitlements", () => Results.Json(new { user }));
        api.MapPost("/request", (HttpContext context) =>
        {
            string id = Interlocked.Increment(ref count).ToString();
            requests[id] = (string)context.Items["body"];
            return (Results.Json(new { id }));
        });
        api.MapGet("/requestStatus/{id}/", (string id) => requests.TryGetValue(id, out string body) ? Results.Text(body, "application/json") : Results.NotFound());
        return (app);
    }
}
