/*
 * Substance administration entry, such as an immunization or medication. It holds id, status,
 * time, dose, administration route text and the prescribed product.
 */
using CDA.Viewer.Models.CDAModels.BaseDataTypes;
using CDA.Viewer.Models.Types;
using System;
using System.Collections.Generic;
using CDA.Viewer.Models.Types.Frequency;

namespace CDA.Viewer.Models.CDAModels.SectionModels.EntriesModels
{
    public class SubstanceAdministrationModel : SectionEntryBaseModel
    {
        public string EntryId { get; set; }
        public StatusCodeEnum? StatusCode { get; set; }
        /// <summary>
        /// MedicationEntryModel hides this single time with an interval.
        /// </summary>
        public ValueModel<DateTime?> EffectiveTime { get; set; }
        public ValueModel<Dosing> DoseQuantity { get; set; }
        public string ApplicationOfSubstance { get; set; }
        public ProductModel PrescribedConsumable { get; set; }

        public SubstanceAdministrationModel(IList<SectionEntryBaseModel> relatedEntries, ReferencedText narrativeText) : base(relatedEntries, narrativeText)
        {
            // Subclasses such as MedicationEntryModel replace this view name in their own
            // constructors.
            SetContentPartialViewName("_SubstanceEntryContent");
        }
    }

}
