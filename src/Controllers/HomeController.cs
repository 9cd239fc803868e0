/*
 * Reads an uploaded file into an XmlDocument and maps its root element through the static Mapper
 * to the model of the Summary view. The GET Index shows the upload form, and Error shows a request
 * ID.
 */
using AutoMapper;
using CDA.Viewer.Models;
using CDA.Viewer.Models.CDAModels;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System.Diagnostics;
using System.Xml;

namespace CDA.Viewer.Controllers
{
    /// <summary>
    /// The upload page, the summary of an uploaded document and the error page.
    /// </summary>
    public class HomeController : Controller
    {
        public IActionResult Index() => View();

        [HttpPost]
        public IActionResult Index(IFormFile document)
        {
            var xmlDocument = new XmlDocument();
            // Non-XML input throws while loading, and the exception handler set up at startup
            // sends the request to the error page.
            using (var stream = document.OpenReadStream())
                xmlDocument.Load(stream);

            return View("Summary", Mapper.Map<PatientSummaryModel>(xmlDocument.DocumentElement));
        }

        [ResponseCache(Duration = 0, Location = ResponseCacheLocation.None, NoStore = true)]
        public IActionResult Error()
            => View(new ErrorViewModel { RequestId = Activity.Current?.Id ?? HttpContext.TraceIdentifier });
    }
}
