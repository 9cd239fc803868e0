/*
 * Holds the document body as an ordered list of section models, each a DocumentSectionBaseModel
 * subtype.
 */
using CDA.Viewer.Models.CDAModels.SectionModels;
using System.Collections.Generic;

namespace CDA.Viewer.Models.CDAModels
{
    public class ClinicalDocumentBodyModel
    {
        public IList<DocumentSectionBaseModel> SectionList { get; set; }
    }
}
