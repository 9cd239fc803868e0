/*
 * Frequency tied to an event with an offset. For example, offset 1/h with event X renders "1/h X".
 */
using CDA.Viewer.Models.CDAModels.BaseDataTypes;

namespace CDA.Viewer.Models.Types.Frequency
{
    public class EventBasedFrequency:NullFlavorFieldModel, IFrequency
    {
        public string EventType { get; set; }
        public UnitValue Offset { get; set; }

        public override string ToString()
            => $"{Offset} {EventType}";
    }
}
