/*
 * Narrative text with an optional reference, rendered as an HTML span.
 */
using CDA.Viewer.Models.CDAModels.BaseDataTypes;
using CDA.Viewer.Models.Types.Frequency;
using System.Net;

namespace CDA.Viewer.Models.Types
{
    public class ReferencedText:NullFlavorFieldModel
    {
        

        public string Text { get; set; }
        //if any
        public string Reference { get; set; }

        /// <summary>
        /// Both values are HTML-encoded, and the reference goes into a data-reference attribute
        /// that the page can use.
        /// </summary>
        public override string ToString()
            => $"<span data-reference=\"{WebUtility.HtmlEncode(Reference)}\">{WebUtility.HtmlEncode(Text)}</span>";

    }
}
