// Stand-in for the Jalvifen backend host: `dotnet run --project stubs/JalvifenServer [--urls <url>]`
// serves the API of Server.cs on http://localhost:5080 (or <url>) until stopped.
using System;
using Microsoft.Extensions.Hosting;

var i = Array.IndexOf(args, "--urls");
JalvifenServer.Server.Start(i >= 0 && i + 1 < args.Length ? args[i + 1] : "http://localhost:5080").WaitForShutdown();
