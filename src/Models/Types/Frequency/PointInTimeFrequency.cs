/*
 * A single date-time usable wherever an IFrequency is expected.
 */
using CDA.Viewer.Models.CDAModels.BaseDataTypes;
using System;

namespace CDA.Viewer.Models.Types.Frequency
{
    public  class PointInTimeFrequency: ValueModel<DateTime>, IFrequency
    {
    }
}
