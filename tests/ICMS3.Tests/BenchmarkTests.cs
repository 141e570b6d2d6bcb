/*
 * Runs the benchmark requests against the API server started by the shared IcmsApi fixture: it
 * reads the parameter name, takes the first comparables group, the first country and that
 * country's last city, then posts two calculations. The checks are that construction cost scales
 * linearly with the parameter, every life-cycle cost is positive and each adjustment row has three
 * items with a text label. A second test expects an unknown project type to surface as
 * HttpRequestException.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using ICMS3.Helpers;
using Newtonsoft.Json.Linq;
using Xunit;

namespace ICMS3.Tests;

[Collection("IcmsApi")]
public class BenchmarkTests
{
    // The requests of BenchmarkInputWindow, in its order
    [Fact]
    public async Task BenchmarkFlowGivesAnEstimateThatFollowsTheParameter()
    {
        var parameter = JObject.Parse(await HttpClientHelper.GetAsync("benchmark/parameter?type=Building"));
        Assert.Contains("m2", (string)parameter["parameter_name"]);
        var comparablesId = (await HttpClientHelper.GetComparableGroupsAsync("Building")).First().Key;
        var country = (await HttpClientHelper.GetCountriesAsync()).First();
        var city = (await HttpClientHelper.GetCitiesAsync(country)).Last();

        async Task<JObject> Calculate(string value) => JObject.Parse(await HttpClientHelper.PostAsync(
            "benchmark/calculate",
            new FormUrlEncodedContent(new Dictionary<string, string>
            {
                ["project_type"] = "Building",
                ["parameter_value"] = value,
                ["country"] = country,
                ["city"] = city,
                ["comparables_id"] = comparablesId
            })));

        var small = await Calculate("100");
        var large = await Calculate("250.5");
        // 250.5 / 100 = 2.505, so this holds only while cost is proportional to the parameter
        // value; the comparison is to six decimal places.
        Assert.Equal(2.505 * (double)small["construction"], (double)large["construction"], 6);
        Assert.Equal("GBP", (string)large["currency"]);
        foreach (var cost in new[] { "acquisition", "renewal", "operation", "maintenance", "eol" })
            Assert.True((double)large[cost] > 0, cost);
        foreach (var row in large["location_info"].Concat(large["inflation_info"]))
        {
            Assert.Equal(3, row.Count());
            Assert.Equal(JTokenType.String, row[1].Type);
        }
    }

    [Fact]
    public async Task UnknownProjectTypeThrows()
    {
        await Assert.ThrowsAsync<HttpRequestException>(() => HttpClientHelper.GetComparableGroupsAsync("Bridge"));
    }
}
