/*
 * Checks how the viewer renders clinical entries. Each test uploads the shared sample document,
 * sometimes after swapping or cutting one fragment with plain string operations, and then searches
 * the returned page text. Every expected date is built from a DateTime and formatted by
 * interpolation or ToString, so the assertions follow the current culture rather than a fixed
 * format. A replacement only takes effect if its search text occurs verbatim in the sample;
 * otherwise the upload sees the unchanged document.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc.Testing;
using Xunit;

namespace CDA.Viewer.Tests
{
    /// <summary>
    /// The collection attribute groups these tests with the other classes of the ViewerApp
    /// collection, so xUnit does not run them in parallel with those classes.
    /// </summary>
    [Collection(nameof(ViewerApp))]
    public class EntryTests
    {
        /// <summary>
        /// Must match the periodic effectiveTime in the sample character for character, because
        /// EachFrequencyKindShows swaps it out with Replace. When rendered, its 12 h period becomes
        /// "frequency: 12/h" and its 10 min phase width becomes "for 10/min" after the phase start.
        /// </summary>
        private const string PeriodicFrequency = "<effectiveTime xsi:type=\"PIVL_TS\" operator=\"A\"><phase><low value=\"20240101080000\"/>"
            + "<width value=\"10\" unit=\"min\"/></phase><period value=\"12\" unit=\"h\"/></effectiveTime>";

        private readonly WebApplicationFactory<Program> _app;

        /// <summary>
        /// The factory comes from xUnit rather than being created here, so every test in the class
        /// talks to the same running application.
        /// </summary>
        public EntryTests(WebApplicationFactory<Program> app) => _app = app;

        /// <summary>
        /// Mirrors the page's start-of-interval wording, including the trailing space, with the
        /// date in the current culture's format.
        /// </summary>
        private static string From(DateTime start) => $"From {start} ";

        [Fact]
        public async Task MedicationAndImmunisationShowTheirEntries()
        {
            // The status code is discarded; these tests only check the page text.
            var (_, page) = await ViewerApp.UploadAsync(_app, ViewerApp.Sample);

            // The medication's reference is rendered as an empty span that carries its id.
            Assert.Contains("<span data-reference=\"#med1\"></span>", page);
            Assert.Contains("Product: Glucophage, description: Film-coated tablet, maker: Merck Sante,", page);
            // Strength is shown as numerator value/unit followed by denominator value/unit; for
            // example, 500 mg per 1 tablet gives 500/mg/1/{tablet}.
            Assert.Contains("ingredients: Metformin(500/mg/1/{tablet})", page);
            Assert.Contains("Dose: 1.5 {tablet}, route: Oral use, status: Active,", page);
            // The bounded interval is followed by the periodic frequency from PeriodicFrequency;
            // the next assertion checks its phase start and 10 min width.
            Assert.Contains($"From {new DateTime(2024, 1, 1)} to {new DateTime(2024, 12, 31)}, frequency: 12/h", page);
            Assert.Contains($"from {new DateTime(2024, 1, 1, 8, 0, 0)} for 10/min", page);
            Assert.Contains("Product: Tetanus vaccine,", page);
            Assert.Contains($"Dose: 0.5 ml, route: Intramuscular use, status: Completed, date: {new DateTime(2023, 5, 10)}", page);
        }

        [Fact]
        public async Task AllergyAndProblemShowTheirEntries()
        {
            var (_, page) = await ViewerApp.UploadAsync(_app, ViewerApp.Sample);

            Assert.Contains($"Allergy concern Active, {From(new DateTime(2010, 1, 1))}", page);
            Assert.Contains($"Drug allergy: Penicillin(Severe), status Completed, {From(new DateTime(2010, 1, 1))}", page);
            // The reaction's text reference is empty in the sample, so the span's data-reference
            // attribute is empty too.
            Assert.Contains($"Reaction: <span data-reference=\"\">Hives</span> Moderate {From(new DateTime(2010, 1, 2))}", page);
            Assert.Contains($"Problem concern Active, {From(new DateTime(2015, 3, 1))}", page);
            Assert.Contains($"Disease, status Completed, {From(new DateTime(2015, 3, 1))}", page);
        }

        [Fact]
        public async Task ProcedureAndMedicalDeviceShowTheirEntries()
        {
            var (_, page) = await ViewerApp.UploadAsync(_app, ViewerApp.Sample);

            Assert.Contains($"<p>Appendectomy, approach Lower abdomen, {new DateTime(1995, 6, 12)}, status Completed</p>", page);
            Assert.Contains($"<p>Insulin pump, {new DateTime(2022, 3, 1)}</p>", page);
        }

        [Fact]
        public async Task ObservationsShowTheirEntries()
        {
            var (_, page) = await ViewerApp.UploadAsync(_app, ViewerApp.Sample);

            var measured = new DateTime(2024, 3, 10);
            Assert.Contains($"<p>Vital signs of {measured}</p>", page);
            Assert.Contains($"<p>Systolic blood pressure: 120/mm[Hg], {measured}</p>", page);
            Assert.Contains($"<p>Intravascular diastolic: 80/mm[Hg], {measured}</p>", page);
            // The doubled braces are interpolation escapes, so the page must contain the literal
            // unit {cigarette}/d.
            Assert.Contains($"<p>Smoking: Cigarettes 10 {{cigarette}}/d, {From(new DateTime(2000, 1, 1))}</p>", page);
            Assert.Contains($"<p>Delivery date estimated from last menstrual period: {new DateTime(2024, 10, 15)}</p>", page);
            Assert.Contains($"<p>ABO and Rh group: Blood group A Rh(D) positive, {new DateTime(2020, 1, 15)}</p>", page);
        }

        /// <summary>
        /// Each case puts one effectiveTime kind in place of the periodic one. The kinds are a
        /// single timestamp, event-related offsets (acm becomes a readable phrase while WAKE and
        /// XYZ stay as written), a set expression whose parts are joined with semicolons, and a
        /// period with a nested low bound in parentheses, e.g. 8 h with 1 h gives 8/h(1/h).
        /// </summary>
        [Theory]
        [InlineData("<effectiveTime xsi:type=\"TS\" value=\"20240101080000\"/>", "frequency: 01/01/2024 08:00:00")]
        [InlineData("<effectiveTime xsi:type=\"EIVL_TS\"><event code=\"acm\"/><offset><width value=\"30\" unit=\"min\"/></offset></effectiveTime>", "frequency: 30/min before breakfast")]
        [InlineData("<effectiveTime xsi:type=\"EIVL_TS\"><event code=\"WAKE\"/><offset><width value=\"30\" unit=\"min\"/></offset></effectiveTime>", "frequency: 30/min WAKE")]
        [InlineData("<effectiveTime xsi:type=\"EIVL_TS\"><event code=\"XYZ\"/><offset><width value=\"30\" unit=\"min\"/></offset></effectiveTime>", "frequency: 30/min XYZ")]
        [InlineData("<effectiveTime xsi:type=\"SXPR_TS\"><comp xsi:type=\"TS\" value=\"20240101080000\"/><comp xsi:type=\"TS\" operator=\"I\" value=\"20240101200000\"/></effectiveTime>", "frequency: 01/01/2024 08:00:00; 01/01/2024 20:00:00")]
        [InlineData("<effectiveTime xsi:type=\"PIVL_TS\"><period value=\"8\" unit=\"h\"><low value=\"1\" unit=\"h\"/></period></effectiveTime>", "frequency: 8/h(1/h)")]
        public async Task EachFrequencyKindShows(string frequency, string expected)
        {
            var (_, page) = await ViewerApp.UploadAsync(_app, ViewerApp.Sample.Replace(PeriodicFrequency, frequency));

            // The month/day/year placeholders in the expected text are swapped for the current
            // culture's rendering of the same instants, which matches how the page formats them.
            Assert.Contains(expected.Replace("01/01/2024 08:00:00", new DateTime(2024, 1, 1, 8, 0, 0).ToString())
                .Replace("01/01/2024 20:00:00", new DateTime(2024, 1, 1, 20, 0, 0).ToString()), page);
        }

        [Fact]
        public async Task ConcernAndObservationOfUnknownTemplateKeepTheRestOfTheEntry()
        {
            // Swaps two template ids for unknown ones. The second pattern includes the closing
            // quote so that it does not also hit the longer id that begins with the same digits.
            var document = ViewerApp.Sample
                .Replace("<templateId root=\"1.3.6.1.4.1.19376.1.5.3.1.4.5.3\"/>", "<templateId root=\"1.2.3.4\"/>")
                .Replace("\"1.3.6.1.4.1.19376.1.5.3.1.4.5\"/>", "\"1.2.3.5\"/>");

            var (status, page) = await ViewerApp.UploadAsync(_app, document);

            // An unrecognised template must not fail the upload. The entries whose template
            // changed lose their own line, while the nested allergy and the problem's reference
            // span still show.
            Assert.Equal(200, status);
            Assert.DoesNotContain("Allergy concern", page);
            Assert.Contains("Drug allergy: Penicillin(Severe)", page);
            Assert.Contains("Problem concern Active", page);
            Assert.DoesNotContain("Disease", page);
            Assert.Contains("<span data-reference=\"#prob1\"></span>", page);
        }

        [Fact]
        public async Task NullFlavorShowsInPlaceOfTheValue()
        {
            // Each code or value is replaced by an element carrying only a nullFlavor, and the
            // page is expected to print that flavor code where the display name would be.
            var document = ViewerApp.Sample
                .Replace("<code code=\"80146002\" codeSystem=\"2.16.840.1.113883.6.96\" displayName=\"Appendectomy\"/>", "<code nullFlavor=\"UNK\"/>")
                .Replace("<value xsi:type=\"CD\" code=\"278149003\" codeSystem=\"2.16.840.1.113883.6.96\"/>", "<value xsi:type=\"CD\" nullFlavor=\"MSK\"/>")
                .Replace("<code code=\"764146007\" codeSystem=\"2.16.840.1.113883.6.96\" displayName=\"Penicillin\"/>", "<code nullFlavor=\"NI\"/>");

            var (_, page) = await ViewerApp.UploadAsync(_app, document);

            Assert.Contains("<p>UNK, approach Lower abdomen,", page);
            Assert.Contains("Drug allergy: NI(Severe)", page);
            Assert.Contains("<p>ABO and Rh group: MSK,", page);
        }

        [Fact]
        public async Task ObservationCodeWithoutNameOutsideTheTableShowsTheCode()
        {
            // A code with no display name that the viewer has no name for falls back to the bare
            // code.
            var document = ViewerApp.Sample.Replace("<code code=\"229819007\" codeSystem=\"2.16.840.1.113883.6.96\"/>",
                "<code code=\"1234\" codeSystem=\"2.16.840.1.113883.6.96\"/>");

            var (_, page) = await ViewerApp.UploadAsync(_app, document);

            Assert.Contains("<p>1234: Cigarettes 10 {cigarette}/d,", page);
        }

        [Fact]
        public async Task AllergyWithoutSeverityShowsTheSubstanceAlone()
        {
            // Cuts from the SUBJ relationship up to the MFST one. Both markers must exist with
            // SUBJ first, or Remove throws.
            var start = ViewerApp.Sample.IndexOf("<entryRelationship typeCode=\"SUBJ\" inversionInd=\"true\">");
            var end = ViewerApp.Sample.IndexOf("<entryRelationship typeCode=\"MFST\"");

            var (_, page) = await ViewerApp.UploadAsync(_app, ViewerApp.Sample.Remove(start, end - start));

            Assert.Contains("Drug allergy: Penicillin, status Completed", page);
        }
    }
}
