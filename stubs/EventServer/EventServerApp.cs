/*
 * Stands in for the event server: login and tokens, rounds, boards, draws, the round sockets,
 * the event, news, stamps, item codes and pictures, all kept in memory and seeded from data.json.
 */
using System.Buffers.Binary;
using System.Globalization;
using System.IO.Compression;
using System.Net.WebSockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

/// <summary>
/// Builds a minimal ASP.NET Core web app over one ServerState read from the JSON file at start-up.
/// One middleware logs each request after it has run, and another turns away /api/ and /reserve/
/// calls with 401 unless the X-Access-Token header names an unexpired token issued to the player in
/// the X-User header; login and appconfig are exempt. Most HTTP handlers read and change the state
/// under its lock. The admin draw and end routes collect the round's sockets under the lock and
/// then, outside it, send each one a JSON message carrying an action number. A socket joins the
/// state's list when it is accepted and leaves it when its receive loop ends.
/// </summary>
public static class EventServerApp
{
    public static WebApplication Create(string url = "http://127.0.0.1:5180", string dataFile = null)
    {
        dataFile ??= Path.Combine(AppContext.BaseDirectory, "data.json");
        var state = new ServerState(File.ReadAllText(dataFile));

        var builder = WebApplication.CreateBuilder(new WebApplicationOptions { ContentRootPath = AppContext.BaseDirectory });
        builder.WebHost.UseUrls(url);
        builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
        builder.Services.ConfigureHttpJsonOptions(o => o.SerializerOptions.PropertyNamingPolicy = null);
        var app = builder.Build();
        var stopping = app.Lifetime.ApplicationStopping;

        app.Use(async (ctx, next) =>
        {
            await next();
            Console.WriteLine($"{ctx.Request.Method} {ctx.Request.Path}{ctx.Request.QueryString} {ctx.Response.StatusCode}");
        });
        app.Use(async (ctx, next) =>
        {
            var path = ctx.Request.Path.Value ?? "";
            bool open = path == "/api/auth/login" || path == "/api/v1/server/appconfig";
            if ((path.StartsWith("/api/") || path.StartsWith("/reserve/")) && !open
                && !state.IsAuthorized(ctx.Request.Headers["X-Access-Token"], ctx.Request.Headers["X-User"]))
            {
                ctx.Response.StatusCode = 401;
                await ctx.Response.WriteAsJsonAsync(new { message = "unauthorized" });
                return;
            }
            await next();
        });
        app.UseWebSockets();

        // Login and tokens
        // A valid refresh token renews the tokens; else the password is checked.
        app.MapPost("/api/auth/login", async (HttpRequest req) =>
        {
            var body = await ReadBody(req);
            lock (state)
            {
                var user = state.FindUser(Str(body, "username"));
                if (user == null)
                    return Results.Json(new { message = "unknown user" }, statusCode: 400);
                var refresh = Str(body, "refreshToken");
                if (!string.IsNullOrEmpty(refresh) && state.RefreshTokens.GetValueOrDefault(user.exeId) == refresh)
                    return Results.Json(state.IssueTokens(user.exeId));
                if (Str(body, "password") != user.password)
                    return Results.Json(new { message = "wrong password" }, statusCode: 401);
                return Results.Json(state.IssueTokens(user.exeId));
            }
        });
        app.MapGet("/api/v1/server/appconfig", () =>
            Results.Json(new { state.Data.EnableBingo, state.Data.EnableStamper }));

        // Rounds, boards and draws
        app.MapGet("/api/v1/rounds", () =>
        {
            lock (state)
                return Results.Json(new { data = state.Data.rounds.Select(state.RoundJson).ToList() });
        });
        app.MapGet("/api/v1/rounds/{r:int}/players/{exe}", (int r, string exe) =>
        {
            lock (state)
            {
                var error = state.CheckRoundAndUser(r, exe);
                if (error != null)
                    return error;
                var board = state.Boards.GetValueOrDefault((r, exe));
                return Results.Json(new { data = BoardJson(board) });
            }
        });
        app.MapMethods("/api/v1/rounds/{r:int}/games/{g:int}/players/{exe}", new[] { "PUT", "PATCH" }, (HttpRequest req, int r, int g, string exe) =>
        {
            lock (state)
            {
                var error = state.CheckRoundAndUser(r, exe);
                if (error != null)
                    return error;
                var board = state.Boards.GetValueOrDefault((r, exe));
                if (req.Method == "PUT" || board == null)
                {
                    board = new Board { numbers = NewBoard() };
                    state.Boards[(r, exe)] = board;
                }
                board.game = g;
                return Results.Json(new { data = BoardJson(board) });
            }
        });
        app.MapGet("/api/v1/rounds/{r:int}/draws", (int r) =>
        {
            lock (state)
            {
                var round = state.FindRound(r);
                if (round == null)
                    return Results.Json(new { message = "unknown round" }, statusCode: 404);
                return Results.Json(new { data = round.draws.ToList() });
            }
        });

        // Player histories
        app.MapGet("/api/v1/players/{exe}/histories", (string exe) =>
        {
            lock (state)
            {
                if (state.FindUser(exe) == null)
                    return Results.Json(new { message = "unknown user" }, statusCode: 400);
                var histories = state.Data.rounds
                    .Where(round => state.Boards.ContainsKey((round.id, exe)))
                    .Select(round => new
                    {
                        date = state.Date(round.start),
                        round = state.RoundJson(round),
                        board = BoardJson(state.Boards[(round.id, exe)])
                    })
                    .ToList();
                return Results.Json(histories);
            }
        });
        app.MapGet("/api/v1/players/{exe}/historyItemCodes", (HttpContext ctx, string exe) =>
        {
            lock (state)
            {
                if (state.FindUser(exe) == null)
                    return Results.Json(new { message = "unknown user" }, statusCode: 400);
                return Results.Json(state.ItemCodesOf(exe, 0));
            }
        });

        // The event, news, stamps and item codes
        app.MapGet("/reserve/events", (HttpContext ctx) => Results.Json(new
        {
            data = state.Data.events.Select(e => new
            {
                e.id,
                e.name,
                banner_bingo = Abs(ctx, e.banner_bingo),
                banner_stamp = Abs(ctx, e.banner_stamp)
            }).ToList()
        }));
        app.MapGet("/reserve/events/{id:int}", (HttpContext ctx, int id) =>
        {
            var ev = state.Data.events.FirstOrDefault(e => e.id == id);
            if (ev == null)
                return Results.Json(new { message = "unknown event" }, statusCode: 404);
            return Results.Json(new
            {
                data = new
                {
                    ev.id,
                    ev.name,
                    map_url = Abs(ctx, ev.map_url),
                    booths = state.Data.booths.Where(b => b.event_id == id).Select(b => new { b.id, b.name }).ToList(),
                    games = state.Data.games.Where(g => g.event_id == id).Select(g => GameJson(ctx, g)).ToList()
                }
            });
        });
        app.MapGet("/reserve/events/{id:int}/games", (HttpContext ctx, int id) =>
        {
            if (!state.Data.events.Any(e => e.id == id))
                return Results.Json(new { message = "unknown event" }, statusCode: 404);
            var games = state.Data.games.Where(g => g.event_id == id).Select(g => GameJson(ctx, g)).ToList();
            return Results.Json(new { data = new { games } });
        });
        app.MapGet("/reserve/games/{id:int}", (HttpContext ctx, int id) =>
        {
            var game = state.Data.games.FirstOrDefault(g => g.id == id);
            if (game == null)
                return Results.Json(new { message = "unknown game" }, statusCode: 404);
            return Results.Json(new { data = GameJson(ctx, game) });
        });
        app.MapGet("/reserve/news", (HttpContext ctx) => Results.Json(new
        {
            data = new
            {
                news = state.Data.news.Select(n => new { n.id, n.title, n.detail, image_url = Abs(ctx, n.image_url) }).ToList()
            }
        }));
        app.MapGet("/reserve/stamps", (HttpContext ctx) =>
        {
            string exe = ctx.Request.Headers["X-User"];
            int.TryParse(ctx.Request.Query["event"], out var eventId);
            lock (state)
            {
                var stamps = state.Data.stamps.Where(s => s.exeId == exe && s.event_id == eventId)
                    .Select(s => new { s.booth_id }).ToList();
                return Results.Json(new { data = new { stamps } });
            }
        });
        app.MapGet("/reserve/itemcodes", (HttpContext ctx) =>
        {
            string exe = ctx.Request.Query["exe_id"];
            if (string.IsNullOrEmpty(exe))
                exe = ctx.Request.Headers["X-User"];
            int.TryParse(ctx.Request.Query["event_id"], out var eventId);
            lock (state)
            {
                if (state.FindUser(exe) == null)
                    return Results.Json(new { message = "unknown user" }, statusCode: 400);
                var gameIds = state.Data.games.Where(g => g.event_id == eventId).Select(g => g.id).ToList();
                var items = state.Data.items.Where(i => gameIds.Contains(i.game_id))
                    .Select(i => new { i.id, i.game_id, i.name, image_url = Abs(ctx, i.image_url) }).ToList();
                return Results.Json(new { data = new { itemcodes = state.ItemCodesOf(exe, eventId), items } });
            }
        });
        app.MapPost("/reserve/gachapon", async (HttpContext ctx) =>
        {
            var body = await ReadBody(ctx.Request);
            string exe = ctx.Request.Headers["X-User"];
            int eventId = Int(body, "event_id");
            int gameId = Int(body, "game_id");
            lock (state)
            {
                if (state.Redeemed.Any(c => c.exeId == exe && c.redeemAt.Date == DateTime.Now.Date))
                    return Results.Json(new { code = 4402 });
                var game = state.Data.games.FirstOrDefault(g => g.id == gameId && (eventId == 0 || g.event_id == eventId));
                var left = state.Data.items.Where(i => game != null && i.game_id == gameId && i.codes.Count > 0).ToList();
                if (left.Count == 0)
                    return Results.Json(new { code = 4403 });
                var item = left[Random.Shared.Next(left.Count)];
                var code = item.codes[0];
                item.codes.RemoveAt(0);
                state.Redeemed.Add(new RedeemedCode { exeId = exe, item = item, code = code, redeemAt = DateTime.Now });
                Console.WriteLine($"GACHAPON {exe} game {gameId}: {item.name} {code}");
                return Results.Json(new
                {
                    data = new { itemcode = new { code, item = new { item.name, image_url = Abs(ctx, item.image_url) } } }
                });
            }
        });

        // Pictures
        var png = BlankPng();
        app.MapGet("/images/{name}.png", (string name) => Results.Bytes(png, "image/png"));

        // The operator's part
        app.MapPost("/admin/rounds/{r:int}/draw", async (HttpContext ctx, int r) =>
        {
            int number;
            List<Connection> sockets;
            lock (state)
            {
                var round = state.FindRound(r);
                if (round == null)
                    return Results.Json(new { message = "unknown round" }, statusCode: 404);
                if (round.end != null)
                    return Results.Json(new { message = "round ended" }, statusCode: 400);
                var left = Enumerable.Range(1, 75).Where(n => !round.draws.Contains(n)).ToList();
                string asked = ctx.Request.Query["number"];
                if (!string.IsNullOrEmpty(asked))
                {
                    if (!int.TryParse(asked, out number) || !left.Contains(number))
                        return Results.Json(new { message = "number not drawable" }, statusCode: 400);
                }
                else
                {
                    if (left.Count == 0)
                        return Results.Json(new { message = "all numbers drawn" }, statusCode: 400);
                    number = left[Random.Shared.Next(left.Count)];
                }
                round.draws.Add(number);
                sockets = state.SocketsOf(r);
            }
            Console.WriteLine($"DRAW round {r}: {number}");
            await Task.WhenAll(sockets.Select(s => s.Send(new { action = 1, number })));
            return Results.Json(new { number, sockets = sockets.Count });
        });
        app.MapPost("/admin/rounds/{r:int}/end", async (int r) =>
        {
            List<Connection> sockets;
            DateTime end = DateTime.UtcNow;
            lock (state)
            {
                var round = state.FindRound(r);
                if (round == null)
                    return Results.Json(new { message = "unknown round" }, statusCode: 404);
                if (round.end != null)
                    return Results.Json(new { message = "round ended" }, statusCode: 400);
                round.end = end;
                sockets = state.SocketsOf(r);
            }
            Console.WriteLine($"END round {r}");
            await Task.WhenAll(sockets.Select(s => s.Send(new { action = 3 })));
            return Results.Json(new { endDate = state.Date(end), sockets = sockets.Count });
        });

        // The round socket
        app.Map("/ws/rounds/{r:int}", async (HttpContext ctx, int r) =>
        {
            if (!ctx.WebSockets.IsWebSocketRequest)
                return Results.Json(new { message = "websocket only" }, statusCode: 400);
            string exe = ctx.Request.Query["exeId"];
            lock (state)
            {
                var round = state.FindRound(r);
                if (round == null || round.end != null)
                    return Results.Json(new { message = "unknown or ended round" }, statusCode: 404);
                if (state.FindUser(exe) == null)
                    return Results.Json(new { message = "unknown user" }, statusCode: 400);
            }
            var connection = new Connection { Socket = await ctx.WebSockets.AcceptWebSocketAsync(), Round = r };
            lock (state)
                state.Sockets.Add(connection);
            Console.WriteLine($"SOCKET open round {r} exe {exe}");
            try
            {
                await ReceiveLoop(connection, state, stopping);
            }
            catch (Exception e) when (e is WebSocketException || e is OperationCanceledException)
            {
            }
            finally
            {
                lock (state)
                    state.Sockets.Remove(connection);
                connection.Socket.Abort();
                Console.WriteLine($"SOCKET closed round {r} exe {exe}");
            }
            return Results.Empty;
        });

        return app;
    }

    // Reads messages until the client closes; ReceiveAsync answers pings on the way.
    static async Task ReceiveLoop(Connection connection, ServerState state, CancellationToken stopping)
    {
        var ws = connection.Socket;
        var buffer = new byte[4096];
        var message = new MemoryStream();
        while (ws.State == WebSocketState.Open)
        {
            var result = await ws.ReceiveAsync(buffer, stopping);
            if (result.MessageType == WebSocketMessageType.Close)
            {
                await ws.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, "", CancellationToken.None);
                return;
            }
            message.Write(buffer, 0, result.Count);
            if (!result.EndOfMessage)
                continue;
            var text = Encoding.UTF8.GetString(message.ToArray());
            message.SetLength(0);
            JsonElement json;
            try
            {
                json = JsonDocument.Parse(text).RootElement;
            }
            catch (JsonException)
            {
                Console.WriteLine($"SOCKET round {connection.Round}: not JSON: {text}");
                continue;
            }
            if (Int(json, "action") == 2)
                Console.WriteLine($"BINGO round {Int(json, "roundId")} exe {Str(json, "exeId")}");
        }
    }

    static async Task<JsonElement> ReadBody(HttpRequest req)
    {
        var text = await new StreamReader(req.Body).ReadToEndAsync();
        try
        {
            return string.IsNullOrWhiteSpace(text) ? default : JsonDocument.Parse(text).RootElement;
        }
        catch (JsonException)
        {
            return default;
        }
    }

    static string Str(JsonElement body, string name)
    {
        if (body.ValueKind != JsonValueKind.Object || !body.TryGetProperty(name, out var value))
            return null;
        return value.ValueKind == JsonValueKind.String ? value.GetString() : value.ToString();
    }

    static int Int(JsonElement body, string name)
    {
        int.TryParse(Str(body, name), out var n);
        return n;
    }

    // Picture paths in the data are relative: they become URLs of this server as the caller reached it.
    static string Abs(HttpContext ctx, string path)
    {
        return path != null && path.StartsWith("/") ? $"{ctx.Request.Scheme}://{ctx.Request.Host}{path}" : path;
    }

    static object GameJson(HttpContext ctx, GameData g)
    {
        return new { g.id, g.name, banner_url = Abs(ctx, g.banner_url) };
    }

    static object BoardJson(Board board)
    {
        return new { data = board?.numbers ?? new List<int>(), game = board?.game ?? 0 };
    }

    // Five numbers per column, column c drawn from 15c+1..15c+15, listed column by column.
    static List<int> NewBoard()
    {
        var numbers = new List<int>();
        for (int c = 0; c < 5; c++)
            numbers.AddRange(Enumerable.Range(15 * c + 1, 15).OrderBy(_ => Random.Shared.Next()).Take(5));
        return numbers;
    }

    static byte[] BlankPng()
    {
        var png = new MemoryStream();
        png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
        WriteChunk(png, "IHDR", new byte[] { 0, 0, 0, 1, 0, 0, 0, 1, 8, 6, 0, 0, 0 });
        var pixels = new MemoryStream();
        using (var z = new ZLibStream(pixels, CompressionLevel.Optimal, true))
            z.Write(new byte[] { 0, 255, 255, 255, 255 });
        WriteChunk(png, "IDAT", pixels.ToArray());
        WriteChunk(png, "IEND", new byte[0]);
        return png.ToArray();
    }

    static void WriteChunk(Stream png, string type, byte[] data)
    {
        var typed = Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
        var word = new byte[4];
        BinaryPrimitives.WriteInt32BigEndian(word, data.Length);
        png.Write(word);
        png.Write(typed);
        BinaryPrimitives.WriteUInt32BigEndian(word, Crc32(typed));
        png.Write(word);
    }

    static uint Crc32(byte[] bytes)
    {
        uint c = 0xFFFFFFFF;
        foreach (var b in bytes)
        {
            c ^= b;
            for (int k = 0; k < 8; k++)
                c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
        }
        return c ^ 0xFFFFFFFF;
    }

    // The in-memory state of one server; every use holds its lock.
    class ServerState
    {
        public SeedData Data;
        public DateTime Started = DateTime.UtcNow;
        public Dictionary<string, (string exeId, DateTime expires)> AccessTokens = new();
        public Dictionary<string, string> RefreshTokens = new();
        public Dictionary<(int round, string exeId), Board> Boards = new();
        public List<RedeemedCode> Redeemed = new();
        public List<Connection> Sockets = new();

        public ServerState(string json)
        {
            Data = JsonSerializer.Deserialize<SeedData>(json, new JsonSerializerOptions { PropertyNameCaseInsensitive = true });
            foreach (var round in Data.rounds)
            {
                round.start = Started.AddMinutes(round.startMinutes);
                round.end = round.endMinutes.HasValue ? Started.AddMinutes(round.endMinutes.Value) : null;
            }
            foreach (var c in Data.itemcodes)
                Redeemed.Add(new RedeemedCode { exeId = c.exeId, item = Data.items.First(i => i.id == c.item_id), code = c.code,
                    redeemAt = DateTime.Parse(c.redeem_at, CultureInfo.InvariantCulture) });
        }

        public UserData FindUser(string exeId) => Data.users.FirstOrDefault(u => u.exeId == exeId);

        public RoundData FindRound(int id) => Data.rounds.FirstOrDefault(r => r.id == id);

        public List<Connection> SocketsOf(int round) => Sockets.Where(s => s.Round == round).ToList();

        public bool IsAuthorized(string token, string exeId)
        {
            lock (this)
                return token != null && AccessTokens.TryGetValue(token, out var owner)
                    && owner.exeId == exeId && owner.expires > DateTime.UtcNow;
        }

        public object IssueTokens(string exeId)
        {
            var access = NewToken();
            var refresh = NewToken();
            AccessTokens[access] = (exeId, DateTime.UtcNow.AddSeconds(Data.TokenSeconds));
            RefreshTokens[exeId] = refresh;
            return new { access_token = access, refresh_token = refresh, expires_in = Data.TokenSeconds };
        }

        static string NewToken() => Convert.ToHexString(RandomNumberGenerator.GetBytes(24)).ToLowerInvariant();

        public IResult CheckRoundAndUser(int round, string exeId)
        {
            if (FindRound(round) == null)
                return Results.Json(new { message = "unknown round" }, statusCode: 404);
            if (FindUser(exeId) == null)
                return Results.Json(new { message = "unknown user" }, statusCode: 400);
            return null;
        }

        public string Date(DateTime utc) => utc.ToString("yyyy-MM-dd'T'HH:mm:ss.fff'Z'", CultureInfo.InvariantCulture);

        public object RoundJson(RoundData round)
        {
            var now = DateTime.UtcNow;
            var status = round.end != null ? "ended" : round.start > now ? "waiting" : "started";
            return new
            {
                round.id,
                round.color,
                startDate = Date(round.start),
                endDate = round.end != null ? Date(round.end.Value) : "",
                status
            };
        }

        // The player's redeemed codes (in one event, or all when eventId is 0), local time.
        public List<object> ItemCodesOf(string exeId, int eventId)
        {
            return Redeemed
                .Where(c => c.exeId == exeId && (eventId == 0 || Data.games.Any(g => g.id == c.item.game_id && g.event_id == eventId)))
                .Select(c => (object)new
                {
                    item_id = c.item.id,
                    c.item.game_id,
                    c.code,
                    redeem_at = c.redeemAt.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture)
                })
                .ToList();
        }
    }

    class Connection
    {
        public WebSocket Socket;
        public int Round;
        readonly SemaphoreSlim _sending = new SemaphoreSlim(1, 1);

        public async Task Send(object message)
        {
            var bytes = JsonSerializer.SerializeToUtf8Bytes(message);
            await _sending.WaitAsync();
            try
            {
                if (Socket.State == WebSocketState.Open)
                    await Socket.SendAsync(bytes, WebSocketMessageType.Text, true, CancellationToken.None);
            }
            catch (WebSocketException)
            {
            }
            finally
            {
                _sending.Release();
            }
        }
    }

    class Board
    {
        public List<int> numbers;
        public int game;
    }

    class RedeemedCode
    {
        public string exeId;
        public ItemData item;
        public string code;
        public DateTime redeemAt;
    }

    class SeedData
    {
        public bool EnableBingo { get; set; }
        public bool EnableStamper { get; set; }
        public int TokenSeconds { get; set; } = 3600;
        public List<UserData> users { get; set; } = new();
        public List<EventData> events { get; set; } = new();
        public List<BoothData> booths { get; set; } = new();
        public List<GameData> games { get; set; } = new();
        public List<ItemData> items { get; set; } = new();
        public List<RoundData> rounds { get; set; } = new();
        public List<NewsData> news { get; set; } = new();
        public List<StampData> stamps { get; set; } = new();
        public List<ItemCodeData> itemcodes { get; set; } = new();
    }

    class UserData { public string exeId { get; set; } public string password { get; set; } }

    class EventData
    {
        public int id { get; set; }
        public string name { get; set; }
        public string banner_bingo { get; set; }
        public string banner_stamp { get; set; }
        public string map_url { get; set; }
    }

    class BoothData { public int id { get; set; } public int event_id { get; set; } public string name { get; set; } }

    class GameData
    {
        public int id { get; set; }
        public int event_id { get; set; }
        public string name { get; set; }
        public string banner_url { get; set; }
    }

    class ItemData
    {
        public int id { get; set; }
        public int game_id { get; set; }
        public string name { get; set; }
        public string image_url { get; set; }
        public List<string> codes { get; set; } = new();
    }

    class RoundData
    {
        public int id { get; set; }
        public string color { get; set; }
        public double startMinutes { get; set; }
        public int? endMinutes { get; set; }
        public DateTime start;
        public DateTime? end;
        public List<int> draws = new();
    }

    class NewsData
    {
        public int id { get; set; }
        public string title { get; set; }
        public string detail { get; set; }
        public string image_url { get; set; }
    }

    class StampData { public string exeId { get; set; } public int event_id { get; set; } public int booth_id { get; set; } }

    // A code redeemed before the server started (optional in the data file): redeem_at "yyyy-MM-dd HH:mm:ss", local time.
    class ItemCodeData { public string exeId { get; set; } public int item_id { get; set; } public string code { get; set; } public string redeem_at { get; set; } }
}
