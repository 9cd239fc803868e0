/*
 * Section with rendered text only, since it derives straight from the base.
 */
namespace CDA.Viewer.Models.CDAModels.SectionModels
{
    public class FunctionalStatusSectionModel : DocumentSectionBaseModel
    {
        public FunctionalStatusSectionModel(string type, string title, string renderedText) : base(type, title, renderedText)
        {
        }
    }
}
