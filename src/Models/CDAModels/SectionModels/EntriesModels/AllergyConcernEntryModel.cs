namespace CDA.Viewer.Models.CDAModels.SectionModels.EntriesModels
{
    public class AllergyConcernEntryModel:ConcernEntryModel
    {
        //actually act', интересующая нас информация о нежелательной реакции или генетической особенности, 
        //которая биологически составляет основу нежелательной реакции одного или нескольких пациентов на одно или несколько веществ.
        public AllergyConcernEntryModel(ConcernEntryModel baseModel) : base(baseModel)
        {
            // The allergy view is chosen here; the base copy constructor has already copied the
            // shared fields.
            SetContentPartialViewName("_AllergyConcernEntryContent");
        }
    }
}
