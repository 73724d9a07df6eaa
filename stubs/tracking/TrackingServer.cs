// Replacement of the install tracking server (its own host can't be had here): GET
// /analytic-recieve with i, n, p, c, l, d and v records the registration as one line of the file
// it names at start and answers "recibido"; a request that lacks any of them gets 400.
// Start: dotnet run --project stubs/tracking -- --urls http://127.0.0.1:5080 [--file registros.txt]
public static class TrackingServer
{
    private static readonly string[] campos = { "i", "n", "p", "c", "l", "d", "v" };

    public static WebApplication Create(params string[] args)
    {
        WebApplication app = WebApplication.Create(args);
        string file = Path.GetFullPath(app.Configuration["file"] ?? "registros.txt");
        Console.WriteLine("tracking server: registrations go to " + file);
        app.MapGet("/analytic-recieve", (HttpRequest request) =>
        {
            if (!campos.All(request.Query.ContainsKey)) return Results.BadRequest("faltan datos");
            lock (campos) File.AppendAllText(file, string.Join(" ", campos.Select(c => c + "=" + request.Query[c])) + "\n");
            return Results.Text("recibido");
        });
        return app;
    }

    public static void Main(string[] args) => Create(args).Run();
}
