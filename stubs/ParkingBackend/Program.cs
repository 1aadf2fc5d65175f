// Stand-in for the parking server (not available here): the six calls of HttpParkingAppBackendApiService, served from a data file re-read on every request.
using System.Text.Json;
using System.Text.Json.Serialization;
using com.ZF.ParkingApp.DataTransferObjects;

var builder = WebApplication.CreateBuilder(args);
builder.WebHost.UseUrls(builder.Configuration["urls"] ?? "http://localhost:5006/");
// Default: the file beside the source (content root under `dotnet run`), else the copy in the output directory.
var defaultFile = Path.Combine(builder.Environment.ContentRootPath, "parking-data.json");
if (!File.Exists(defaultFile)) defaultFile = Path.Combine(AppContext.BaseDirectory, "parking-data.json");
var dataFile = Path.GetFullPath(builder.Configuration["data"] ?? defaultFile);
var readOptions = new JsonSerializerOptions(JsonSerializerDefaults.Web) { ReadCommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true, Converters = { new JsonStringEnumConverter() } };
ParkingData Load() => JsonSerializer.Deserialize<ParkingData>(File.ReadAllText(dataFile), readOptions)!;

var app = builder.Build();
app.Logger.LogInformation("Parking data file: {DataFile}", dataFile);

app.MapGet("/ParkingArea/all", () => Load().Areas);
app.MapGet("/ParkingArea", (Guid guid) => // an unknown id answers the literal JSON null
    Results.Text(JsonSerializer.Serialize(Load().Areas.FirstOrDefault(a => a.Id == guid), JsonSerializerOptions.Web), "application/json"));
app.MapGet("/ParkingArea/statistics", (Guid parkingAreaId, int dayOfWeek) =>
    (Load().Statistics?.GetValueOrDefault(parkingAreaId)?.GetValueOrDefault(dayOfWeek) ?? [])
        .Select(s => new ParkingAreaStatisticDto { Hour = (int)s[0], MaxUtilizationRatio = s[1], MaxFreeSpaceCount = (int)s[2] }));
app.MapGet("/Poi/all", () => Load().Areas.SelectMany(a => a.Pois ?? []).DistinctBy(p => p.Id));
app.MapGet("/Attachment/{id}", (Guid id) => Load().Attachments?.FirstOrDefault(a => a.Id == id) is { } attachment
    ? Results.Json(attachment) : Results.Text($"No attachment with id {id}", statusCode: 404));
app.MapGet("/Version/{version}", (string version) =>
{
    var policy = Load().Version;
    var appVersion = Version.Parse(version);
    var status = policy.Maintenance ? AppStatus.UNDER_MAINTENANCE
        : appVersion < Version.Parse(policy.MinimumVersion) ? AppStatus.UPDATE_REQUIRED
        : appVersion < Version.Parse(policy.LatestVersion) ? AppStatus.UPDATE_INFO
        : AppStatus.UP_TO_DATE;
    return new VersionDto { Status = status, Message = policy.Message, LatestVersion = policy.LatestVersion };
});

app.Run();

record ParkingData(List<ParkingAreaDto> Areas, List<ParkingAreaAttachmentDto>? Attachments, Dictionary<Guid, Dictionary<int, double[][]>>? Statistics, VersionPolicy Version);
record VersionPolicy(string MinimumVersion, string LatestVersion, bool Maintenance, string? Message);
