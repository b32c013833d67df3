// Stand-in for the activation web server that adminSide.submitKeWeb posts to, which can't be had here:
// it registers customers in memory and answers 409 when their device_id or invoice is registered already.
//     dotnet run --project stubs/ActivationServer -- --urls http://127.0.0.1:5080
using System;
using System.Collections.Generic;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

public static class ActivationServer
{
    public static void Main(string[] args) => Build(args).Run();

    public static WebApplication Build(string[] args)
    {
        var app = WebApplication.Create(args);
        var devices = new HashSet<string>();
        var invoices = new HashSet<string>();
        app.MapPost("/api/submit-customer.php", async (HttpRequest request) =>
        {
            var form = await request.ReadFormAsync();
            string device = form["device_id"], invoice = form["invoice"];
            lock (devices)
            {
                if (devices.Contains(device) || invoices.Contains(invoice)) return Results.Conflict();
                devices.Add(device);
                invoices.Add(invoice);
            }
            Console.WriteLine($"registered: device {device}, invoice {invoice}, {form["device_type"]} on {form["platform"]} {form["app_version"]}: {form["data"]}");
            return Results.Ok();
        });
        return app;
    }
}
