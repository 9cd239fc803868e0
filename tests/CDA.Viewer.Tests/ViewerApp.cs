using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc.Testing;
using Xunit;

namespace CDA.Viewer.Tests
{
    /// <summary>
    /// One host for all tests: the program initializes the static Mapper once per process.
    /// </summary>
    [CollectionDefinition(nameof(ViewerApp))]
    public class ViewerApp : ICollectionFixture<WebApplicationFactory<Program>>
    {
        public static string Sample => File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Samples", "patient-summary.xml"));

        /// <summary>
        /// Uploads the text as the user's file, as the upload form does, and returns the page.
        /// </summary>
        public static async Task<(int Status, string Page)> UploadAsync(WebApplicationFactory<Program> app, string content)
        {
            var form = new MultipartFormDataContent { { new StringContent(content), "document", "document.xml" } };
            var response = await app.CreateClient().PostAsync("/", form);
            return ((int)response.StatusCode, await response.Content.ReadAsStringAsync());
        }
    }
}
