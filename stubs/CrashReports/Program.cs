// Stands in for the crash-report server LittleWatson posts to (http://crashreports.example): a
// loopback receiver that prints each CrashDump. Start with --urls http://127.0.0.1:PORT (default 5099).
using System;
using Microsoft.AspNetCore.Builder;

var app = WebApplication.Create(args);
app.MapPost("/api/CrashDump", (CrashDump d) => Console.WriteLine($"CrashDump {d.AppName} {d.AppVersion}\n{d.Tekst}"));
app.Run(app.Configuration["urls"] ?? "http://127.0.0.1:5099");

record CrashDump(string Tekst, string AppName, string AppVersion);
