/*
 * Time span with a start and an optional finish.
 */
using System;
using CDA.Viewer.Models.CDAModels.BaseDataTypes;

namespace CDA.Viewer.Models.Types
{
    public class TimeInterval
    {
        public ValueModel<DateTime?> StartTime { get; set; }
        public ValueModel<DateTime?> FinishTime { get; set; }

        /// <summary>
        /// For example, it gives "From S to F", or "From S " with a trailing space when there is no
        /// finish.
        /// </summary>
        public override string ToString()
        {
            return ($"From {StartTime} {(FinishTime==null?string.Empty:$"to {FinishTime}")}");
        }
    }
}
