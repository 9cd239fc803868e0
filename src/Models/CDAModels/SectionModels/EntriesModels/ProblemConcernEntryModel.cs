/*
 * Problem concern, copied from a generic concern, rendered by "_ProblemEntryContent".
 */
namespace CDA.Viewer.Models.CDAModels.SectionModels.EntriesModels
{
    public class ProblemConcernEntryModel : ConcernEntryModel
    {
        public ProblemConcernEntryModel(ConcernEntryModel baseModel) : base(baseModel)
        {
            SetContentPartialViewName("_ProblemEntryContent");
        }
    }
}
