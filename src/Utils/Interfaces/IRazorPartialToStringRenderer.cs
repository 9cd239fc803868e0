using System.Threading.Tasks;
using System.Xml;

namespace CDA.Viewer.Utils.Interfaces
{
    /// <summary>
    /// Renders a Razor partial view to a string, with a model read from a document element.
    /// </summary>
    public interface IRazorPartialToStringRenderer
    {
        Task<string> RenderPartialToStringAsync<TModel>(string partialName, XmlElement source);
    }
}
