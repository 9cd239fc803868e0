/*
 * Uploads the sample document and checks the sections on the summary page. Every listed title must
 * appear, in the listed order, and each narrative block must come out as HTML with tables, nested
 * lists, line breaks, links and escaped text intact. A second test swaps one section's template
 * identifier and expects that section to vanish while its neighbour stays.
 */
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc.Testing;
using Xunit;

namespace CDA.Viewer.Tests
{
    [Collection(nameof(ViewerApp))]
    public class SectionTests
    {
        private static readonly string[] Titles =
        {
            "Current Medication", "Allergies", "Vaccinations", "Past Illnesses", "Surgical Procedures", "Active Problems",
            "Medical Devices", "Care Plan", "Functional Status", "Social History", "Pregnancy History", "Vital Signs", "Results"
        };

        private readonly WebApplicationFactory<Program> _app;

        public SectionTests(WebApplicationFactory<Program> app) => _app = app;

        [Fact]
        public async Task EverySectionShowsItsTitleAndNarrativeInDocumentOrder()
        {
            var (_, page) = await ViewerApp.UploadAsync(_app, ViewerApp.Sample);

            // IndexOf gives -1 for a missing title, so the next assert catches a missing title
            // before the order check.
            var positions = Titles.Select(title => page.IndexOf($"<h2>{title}</h2>")).ToList();
            Assert.DoesNotContain(-1, positions);
            // Sorting must leave the list unchanged, so positions 120, 480, 900 pass but 480, 120,
            // 900 fail.
            Assert.Equal(positions.OrderBy(x => x), positions);
            // A table, a nested ordered list, and a text-only section with a line break and a link.
            Assert.Contains("<table><caption>Medicines</caption><thead><tr><th>Medicine</th><th>Dose</th></tr></thead>"
                + "<tbody><tr id=\"med1\"><td>Metformin &amp; water</td><td>500 mg<sup>1</sup></td></tr></tbody></table>", page);
            Assert.Contains("<ul><li id=\"prob1\">Type 2 diabetes<ol><li>Diet</li><li>Metformin</li></ol></li></ul>", page);
            Assert.Contains("<p id=\"plan1\">Follow-up visit in <span>three months</span>.<br />See <a href=\"https://example.org/plan\">the plan</a>.</p>", page);
            Assert.Contains("<p>Walks without help</p>", page);
        }

        [Fact]
        public async Task SectionOfUnknownTemplateIsLeftOut()
        {
            var document = ViewerApp.Sample.Replace("1.3.6.1.4.1.19376.1.5.3.1.3.17", "1.2.3.4");

            var (_, page) = await ViewerApp.UploadAsync(_app, document);

            Assert.DoesNotContain("Functional Status", page);
            Assert.DoesNotContain("Walks without help", page);
            Assert.Contains("<h2>Social History</h2>", page);
        }
    }
}
