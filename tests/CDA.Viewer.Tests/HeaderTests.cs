/*
 * Checks how the viewer renders the document header. Each test uploads the shared sample as is, or
 * with one header fragment replaced or cut, and searches the page for the expected text. Dates are
 * built from DateTime values so that they follow the current culture. The later tests show that
 * header parts in alternative valid forms still render, that a missing legal authenticator only
 * drops the signature line, and that a document of another template yields an empty summary with
 * status 200.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc.Testing;
using Xunit;

namespace CDA.Viewer.Tests
{
    /// <summary>
    /// Grouped with the other ViewerApp collection classes, so xUnit does not run them in parallel
    /// with these tests.
    /// </summary>
    [Collection(nameof(ViewerApp))]
    public class HeaderTests
    {
        private readonly WebApplicationFactory<Program> _app;

        /// <summary>
        /// The factory comes from xUnit, so all tests here use the same running application.
        /// </summary>
        public HeaderTests(WebApplicationFactory<Program> app) => _app = app;

        [Fact]
        public async Task SummaryShowsTheHeaderValues()
        {
            var (_, page) = await ViewerApp.UploadAsync(_app, ViewerApp.Sample);

            Assert.Contains($"Date: {new DateTime(2024, 3, 15, 10, 30, 0)}, country: FR", page);
            // The second identifier is null-flavored.
            Assert.Contains("<dd>FR-123456, UNK</dd>", page);
            Assert.Contains($"<dd>{new DateTime(1980, 4, 12)}</dd>", page);
            Assert.Contains("<dd>F</dd>", page);
            // The plus sign of a telephone number appears HTML-encoded as &#x2B; in the page, so
            // the expected text uses the encoded form.
            Assert.Contains("<dd>12 Rue des Lilas, 69003 Lyon, FR; tel:&#x2B;33472000001</dd>", page);
            Assert.Contains("Paul Dupont (father), contacts: tel:&#x2B;33472000002", page);
            Assert.Contains("Dr Jean Martin MD, identifiers: 1.2.250.1.71.4.2.1, contacts: mailto:jean.martin@example.org", page);
            Assert.Contains("Organisation: Clinique du Parc,", page);
            Assert.Contains($"Signed {new DateTime(2024, 3, 15, 11, 0, 0)}, signature code S", page);
            Assert.Contains("<p>Louise Bernard, identifiers:", page);
            Assert.Contains("identifier: HOSP-12 FINESS,", page);
            Assert.Contains("1 Place Bellecour, 69002 Lyon, FR; tel:&#x2B;33478111111", page);
            Assert.Contains("Julie Roux (sister), contacts: tel:&#x2B;33600000003", page);
        }

        [Fact]
        public async Task AuthorThatIsADeviceIsNamedByModelAndSoftware()
        {
            // An author given as a device instead of a person is named by its model and software
            // display names, in that order.
            var document = ViewerApp.Sample.Replace(
                "<assignedPerson><name><prefix>Dr</prefix><given>Jean</given><family>Martin</family><suffix>MD</suffix></name></assignedPerson>",
                "<assignedAuthoringDevice><manufacturerModelName displayName=\"Vitalis 3\"/><softwareName displayName=\"PS Export\"/></assignedAuthoringDevice>");

            var (_, page) = await ViewerApp.UploadAsync(_app, document);

            Assert.Contains("<p>Vitalis 3, PS Export, identifiers:", page);
        }

        /// <summary>
        /// In the first case, a related party given by its organization instead of a person takes
        /// the organization's name. In the second, a timestamp without seconds still renders as the
        /// same minute with zero seconds. In the third, removing one header template id leaves the
        /// identifiers shown unchanged.
        /// </summary>
        [Theory]
        [InlineData("<associatedPerson><name><given>Julie</given><family>Roux</family></name></associatedPerson>",
            "<scopingOrganization><name>Maison Roux</name></scopingOrganization>", "Maison Roux (sister), contacts:")]
        [InlineData("<effectiveTime value=\"20240315103000\"/>", "<effectiveTime value=\"202403151030\"/>", "Date: 03/15/2024 10:30:00,")]
        [InlineData("<templateId root=\"1.3.6.1.4.1.19376.1.5.3.1.2.4\"/>", "", "<dd>FR-123456, UNK</dd>")]
        public async Task HeaderPartInAnotherValidFormShows(string part, string replacement, string expected)
        {
            var (status, page) = await ViewerApp.UploadAsync(_app, ViewerApp.Sample.Replace(part, replacement));

            Assert.Equal(200, status);
            // Only the timestamp case contains the placeholder; for the other cases this Replace
            // changes nothing.
            Assert.Contains(expected.Replace("03/15/2024 10:30:00", new DateTime(2024, 3, 15, 10, 30, 0).ToString()), page);
        }

        [Fact]
        public async Task PatientSummaryWithoutLegalAuthenticatorShowsTheRest()
        {
            var document = ViewerApp.Sample;
            // Cuts from the legal authenticator up to the first participant, which relies on the
            // authenticator coming first in the sample; the signature line is the only expected
            // loss.
            document = document.Remove(document.IndexOf("<legalAuthenticator>"), document.IndexOf("<participant") - document.IndexOf("<legalAuthenticator>"));

            var (status, page) = await ViewerApp.UploadAsync(_app, document);

            Assert.Equal(200, status);
            Assert.DoesNotContain("Signed", page);
            Assert.Contains("Julie Roux (sister)", page);
        }

        [Fact]
        public async Task DocumentThatIsNotAPatientSummaryShowsAnEmptySummary()
        {
            // Another template, and no legal authenticator, which a patient summary must have.
            var document = ViewerApp.Sample.Replace("1.3.6.1.4.1.12559.11.10.1.3.1.1.3", "2.16.840.1.113883.10.20.22.1.1");
            // Same cut as in the test above, so the only differences from that test are the
            // template and the expected result.
            document = document.Remove(document.IndexOf("<legalAuthenticator>"), document.IndexOf("<participant") - document.IndexOf("<legalAuthenticator>"));

            var (status, page) = await ViewerApp.UploadAsync(_app, document);

            Assert.Equal(200, status);
            // With the header left unread, date and country render as empty values, and no section
            // heading appears.
            Assert.Contains("<p>Date: , country: </p>", page);
            Assert.DoesNotContain("Claire", page);
            Assert.DoesNotContain("Julie Roux", page);
            Assert.DoesNotContain("<h2>", page);
        }
    }
}
