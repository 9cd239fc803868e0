/*
 * Phase of a periodic frequency: a start date-time plus a duration.
 */
using CDA.Viewer.Models.CDAModels.BaseDataTypes;
using System;

namespace CDA.Viewer.Models.Types.Frequency
{
    public class PhaseModel:NullFlavorFieldModel
    {
        public ValueModel<DateTime> StartTime { get; set; }
        public UnitValue Duration { get; set; }
    }
}
