/*
 * Procedure entry holding the procedure name, approach, status and a single effective time.
 */
using CDA.Viewer.Models.CDAModels.BaseDataTypes;
using CDA.Viewer.Models.Types;
using System;
using System.Collections.Generic;

namespace CDA.Viewer.Models.CDAModels.SectionModels.EntriesModels
{
    //act there are operations that were done
    public class ProcedureEntryModel : SectionEntryBaseModel
    {
        /// <summary>
        /// A single nullable date, unlike the interval used by concern entries.
        /// </summary>
        public ValueModel<DateTime?> EffectiveTime { get; set; }
        public ValueModel<string> Approach { get; set; }
        public ValueModel<string> ProcedureName { get; set; }
        public StatusCodeEnum? Status { get; set; }

        /// <summary>
        /// Related entries and narrative text go to the base class. The partial view is fixed here,
        /// so every procedure renders through "_ProcedureEntryContent".
        /// </summary>
        public ProcedureEntryModel(IList<SectionEntryBaseModel> relatedEntries, ReferencedText narrativeText) : base(relatedEntries, narrativeText)
        {
            SetContentPartialViewName("_ProcedureEntryContent");
        }
    }
}
