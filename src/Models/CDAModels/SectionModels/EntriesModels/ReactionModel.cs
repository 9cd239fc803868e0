/*
 * One allergic reaction, with its severity, referenced description and observed interval.
 */
using CDA.Viewer.Models.Types;

namespace CDA.Viewer.Models.CDAModels.SectionModels.EntriesModels
{
    public class ReactionModel
    {
        public string Severity { get; set; }
        public ReferencedText ReactionText { get; set; }

        public TimeInterval ObservedTime { get; set; }
    }
}
