/*
 * Observation entry with type, status and two times. Its copy constructor lets subclasses
 * specialize an observation that has already been mapped.
 */
using CDA.Viewer.Models.CDAModels.BaseDataTypes;
using CDA.Viewer.Models.Types;
using CDA.Viewer.Models.Types.Frequency;
using System;
using System.Collections.Generic;

namespace CDA.Viewer.Models.CDAModels.SectionModels.EntriesModels
{
    public class ObservationEntryModel : SectionEntryBaseModel
    {
        public ValueModel<string> ObservationType { get; set; }
        public StatusCodeEnum? ObservationStatus { get; set; }
        /// <summary>
        /// Typed as object, so readers must check its runtime type before using it.
        /// </summary>
        public object EffectiveTime { get; set; }// time when provider evaluted the patien;
        public ValueModel<DateTime?> ObservationTime { get; set; }// about occured

        /// <summary>
        /// Copies the four observation fields and shares the related entries and narrative text by
        /// reference. A field added here must also be copied here, or every specialized observation
        /// loses it.
        /// </summary>
        public ObservationEntryModel(ObservationEntryModel baseObservation) : base(baseObservation.RelatedEntries, baseObservation.NarrativeText)
        {
            EffectiveTime = baseObservation.EffectiveTime;
            ObservationStatus = baseObservation.ObservationStatus;
            ObservationTime = baseObservation.ObservationTime;
            ObservationType = baseObservation.ObservationType;
        }
        /// <summary>
        /// Used when an observation is built from scratch rather than specialized.
        /// </summary>
        public ObservationEntryModel(IList<SectionEntryBaseModel> relatedEntries, ReferencedText narrativeText) : base(relatedEntries, narrativeText)
        {
        }
    }
}
