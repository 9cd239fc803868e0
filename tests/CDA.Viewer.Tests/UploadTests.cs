/*
 * Posts a file as the upload form does and checks both outcomes. The sample document gives a 200
 * summary headed with the patient's name, and plain text gives a 500 error page with a request ID.
 */
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc.Testing;
using Xunit;

namespace CDA.Viewer.Tests
{
    [Collection(nameof(ViewerApp))]
    public class UploadTests
    {
        private readonly WebApplicationFactory<Program> _app;

        public UploadTests(WebApplicationFactory<Program> app) => _app = app;

        [Fact]
        public async Task UploadedSummaryShowsThePatient()
        {
            var (status, page) = await ViewerApp.UploadAsync(_app, ViewerApp.Sample);

            Assert.Equal(200, status);
            Assert.Contains("<h1>Patient Summary of Claire Dupont</h1>", page);
            Assert.Contains("Mrs Claire Dupont", page);
        }

        [Fact]
        public async Task UploadThatIsNotXmlEndsOnTheErrorPage()
        {
            var (status, page) = await ViewerApp.UploadAsync(_app, "just some text");

            // A 500 shows that the exception handler kept the error status while it rendered the
            // Error page.
            Assert.Equal(500, status);
            Assert.Contains("An error occurred while processing your request.", page);
            Assert.Contains("<strong>Request ID:</strong> <code>", page);
        }
    }
}
