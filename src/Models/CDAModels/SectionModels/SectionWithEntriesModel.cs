/*
 * Base for sections that carry structured entries as well as the base text.
 */
using CDA.Viewer.Models.CDAModels.SectionModels.EntriesModels;
using System.Collections.Generic;

namespace CDA.Viewer.Models.CDAModels.SectionModels
{
    public abstract class SectionWithEntriesModel : DocumentSectionBaseModel
    {
        /// <summary>
        /// Holds mixed entry subtypes, each rendered by its own PartialViewName.
        /// </summary>
        public IList<SectionEntryBaseModel> EntriesList { get; set; }
        public SectionWithEntriesModel(string type, string title, string renderedText) : base(type, title, renderedText)
        {
        }
    }
}
