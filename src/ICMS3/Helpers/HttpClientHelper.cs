/*
 * Sends every request through one static HttpClient whose base address is taken from ICMS_API_URL
 * when that client is created. GetAsync and PostAsync both pass the response to ReadAsync, which
 * returns the body text or throws HttpRequestException with status, reason and body, so server
 * errors reach callers as exceptions. The typed helpers escape query values and deserialise the
 * JSON reply into a list, a dictionary or a boolean.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ICMS3.Helpers
{
    /// <summary>
    ///     The add-in's one client of the ICMS Costs API, at ICMS_API_URL, else http://localhost:5000/
    /// </summary>
    public static class HttpClientHelper
    {
        /// <summary>
        /// Relative paths such as "benchmark/countries" resolve against this address, and later
        /// changes to ICMS_API_URL are not seen.
        /// </summary>
        private static readonly HttpClient Client = new()
        {
            BaseAddress = new Uri(Environment.GetEnvironmentVariable("ICMS_API_URL") ?? "http://localhost:5000/")
        };

        public static async Task<string> GetAsync(string path) =>
            await ReadAsync(await Client.GetAsync(path).ConfigureAwait(false)).ConfigureAwait(false);

        public static async Task<string> PostAsync(string path, HttpContent content) =>
            await ReadAsync(await Client.PostAsync(path, content).ConfigureAwait(false)).ConfigureAwait(false);

        public static async Task<List<string>> GetCountriesAsync() =>
            JsonConvert.DeserializeObject<List<string>>(await GetAsync("benchmark/countries").ConfigureAwait(false));

        /// <summary>
        /// EscapeDataString sends "United Kingdom" as United%20Kingdom, so spaces and ampersands
        /// cannot break the query string.
        /// </summary>
        public static async Task<List<string>> GetCitiesAsync(string country) =>
            JsonConvert.DeserializeObject<List<string>>(
                await GetAsync("benchmark/cities?country=" + Uri.EscapeDataString(country)).ConfigureAwait(false));

        // Comparables id -> label
        public static async Task<Dictionary<string, string>> GetComparableGroupsAsync(string projectType) =>
            JsonConvert.DeserializeObject<Dictionary<string, string>>(
                await GetAsync("benchmark/comparables?type=" + Uri.EscapeDataString(projectType)).ConfigureAwait(false));

        public static async Task<bool> ValidateLicenseAsync(string key)
        {
            var content = new StringContent(JsonConvert.SerializeObject(new { key }), Encoding.UTF8, "application/json");
            return JObject.Parse(await PostAsync("license/validate", content).ConfigureAwait(false)).Value<bool>("valid");
        }

        private static async Task<string> ReadAsync(HttpResponseMessage response)
        {
            var body = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
            // The body is read before the status check so the exception message also carries the
            // server's reason text.
            if (!response.IsSuccessStatusCode)
                throw new HttpRequestException($"{(int)response.StatusCode} {response.ReasonPhrase}: {body}");
            return body;
        }
    }
}
