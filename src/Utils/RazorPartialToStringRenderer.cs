/*
 * Turns an XML element into a model with XmlSerializer and renders a Razor partial with that model
 * into a string, outside any real request. It builds a minimal action context on a fresh
 * DefaultHttpContext whose services come from a new scope. It then finds the view through the
 * Razor view engine and returns what the view wrote into a StringWriter.
 */
using CDA.Viewer.Utils.Interfaces;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Abstractions;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Microsoft.AspNetCore.Mvc.Razor;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.AspNetCore.Mvc.ViewFeatures;
using Microsoft.AspNetCore.Routing;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.IO;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Serialization;

namespace CDA.Viewer.Utils
{
    /// <summary>
    /// Reads the element into the model with the XML serializer and renders the partial view with it.
    /// </summary>
    public class RazorPartialToStringRenderer : IRazorPartialToStringRenderer
    {
        private readonly IServiceScopeFactory _scopeFactory;

        public RazorPartialToStringRenderer(IServiceScopeFactory scopeFactory) => _scopeFactory = scopeFactory;

        public async Task<string> RenderPartialToStringAsync<TModel>(string partialName, XmlElement source)
        {
            // The element must match TModel's root name and namespace, which for StrucDocText is a
            // text element in urn:hl7-org:v3, or Deserialize throws.
            var model = (TModel)new XmlSerializer(typeof(TModel)).Deserialize(new XmlNodeReader(source));

            // Views need scoped services, so the rendering gets a scope of its own; the renderer
            // itself may be taken from the root provider.
            using var scope = _scopeFactory.CreateScope();
            var services = scope.ServiceProvider;
            var actionContext = new ActionContext(new DefaultHttpContext { RequestServices = services }, new RouteData(), new ActionDescriptor());
            var viewEngine = services.GetRequiredService<IRazorViewEngine>();
            // Passing false as isMainPage makes the engine look the name up as a partial rather
            // than a main page.
            var viewResult = viewEngine.FindView(actionContext, partialName, false);
            if (!viewResult.Success)
                throw new InvalidOperationException($"Partial view '{partialName}' was not found.");

            using var writer = new StringWriter();
            var viewContext = new ViewContext(
                actionContext,
                viewResult.View,
                new ViewDataDictionary<TModel>(new EmptyModelMetadataProvider(), new ModelStateDictionary()) { Model = model },
                new TempDataDictionary(actionContext.HttpContext, services.GetRequiredService<ITempDataProvider>()),
                writer,
                new HtmlHelperOptions());
            // The view writes into writer only while RenderAsync runs, so the string is read after
            // the await.
            await viewResult.View.RenderAsync(viewContext);
            return writer.ToString();
        }
    }
}
