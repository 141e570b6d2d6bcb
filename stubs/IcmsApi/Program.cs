// Stand-in for the ICMS Costs API server, which can't be had here (contract: shared/API.md). Its data is small and
// lives in this file; every figure of benchmark/calculate is computed from what is posted.
using System.Globalization;

var parameterNames = new Dictionary<string, string> { ["Building"] = "Gross internal floor area (m2)" };

// Per project type, comparables id -> group: construction rate per m2, life-cycle costs as ratios of construction
var comparables = new Dictionary<string, Dictionary<string, Comparable>>
{
    ["Building"] = new()
    {
        ["offices"] = new("Offices", 2450, 0.12, 0.35, 0.60, 0.25, 0.04),
        ["schools"] = new("Schools", 2100, 0.10, 0.30, 0.55, 0.22, 0.05),
        ["housing"] = new("Housing", 1850, 0.15, 0.28, 0.40, 0.20, 0.03)
    }
};

// Country -> city -> location adjustment in percent
var countries = new Dictionary<string, Dictionary<string, double>>
{
    ["United Kingdom"] = new() { ["London"] = 18, ["Manchester"] = -4, ["Edinburgh"] = 2 },
    ["Ireland"] = new() { ["Dublin"] = 10, ["Cork"] = -3 }
};

const double inflationPercent = 3.5;

var app = WebApplication.Create(args);

app.MapGet("benchmark/parameter", (string type) => parameterNames.TryGetValue(type, out var name)
    ? Results.Ok(new { parameter_name = name })
    : Results.NotFound($"Unknown project type: {type}"));

app.MapGet("benchmark/comparables", (string type) => comparables.TryGetValue(type, out var groups)
    ? Results.Ok(groups.ToDictionary(group => group.Key, group => group.Value.Label))
    : Results.NotFound($"Unknown project type: {type}"));

app.MapGet("benchmark/countries", () => countries.Keys);

app.MapGet("benchmark/cities", (string country) => countries.TryGetValue(country, out var cities)
    ? Results.Ok(cities.Keys)
    : Results.NotFound($"Unknown country: {country}"));

app.MapPost("benchmark/calculate", async (HttpRequest request) =>
{
    var form = await request.ReadFormAsync();
    string type = form["project_type"].ToString(), id = form["comparables_id"].ToString();
    string country = form["country"].ToString(), city = form["city"].ToString();
    if (!comparables.TryGetValue(type, out var groups)) return Results.BadRequest($"Unknown project type: {type}");
    if (!groups.TryGetValue(id, out var group)) return Results.BadRequest($"Unknown comparables id: {id}");
    if (!countries.TryGetValue(country, out var cities)) return Results.BadRequest($"Unknown country: {country}");
    if (!cities.TryGetValue(city, out var locationPercent)) return Results.BadRequest($"Unknown city: {city}");
    if (!double.TryParse(form["parameter_value"], NumberStyles.Float, CultureInfo.InvariantCulture, out var value))
        return Results.BadRequest($"parameter_value is not a number: {form["parameter_value"]}");

    var baseCost = value * group.Rate;
    var located = baseCost * (1 + locationPercent / 100);
    var construction = located * (1 + inflationPercent / 100);
    return Results.Ok(new
    {
        currency = "GBP",
        construction,
        acquisition = construction * group.Acquisition,
        renewal = construction * group.Renewal,
        operation = construction * group.Operation,
        maintenance = construction * group.Maintenance,
        eol = construction * group.EndOfLife,
        location_info = new[] { new object[] { locationPercent, $"{city}, {country}", located - baseCost } },
        inflation_info = new[] { new object[] { inflationPercent, "Inflation to today's prices", construction - located } }
    });
});

// Stands in for the licence server: it refuses every key
app.MapPost("license/validate", () => new { valid = false });

app.Run();

internal record Comparable(
    string Label, double Rate, double Acquisition, double Renewal, double Operation, double Maintenance, double EndOfLife);
