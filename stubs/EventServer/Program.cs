/*
 * Stands in for the event server's start: one command, on loopback; the first argument or
 * EVENTSERVER_URL overrides the URL.
 */
var url = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("EVENTSERVER_URL") ?? "http://127.0.0.1:5180";
EventServerApp.Create(url).Run();
