/*
 * Frequency given as a list of separate dosing times.
 */
using CDA.Viewer.Models.CDAModels.BaseDataTypes;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CDA.Viewer.Models.Types.Frequency
{
    public class VariousTimesFrequency : NullFlavorFieldModel,IFrequency
    {
        public IList<ValueModel<DateTime?>> DosingTimes { get; set; }

        /// <summary>
        /// Returns the null-flavor name if one is set. Otherwise DosingTimes must be non-null; the
        /// times are joined with "; ".
        /// </summary>
        public override string ToString()
            => (NullFlavor.HasValue) ? 
                NullFlavor.ToString():
                string.Join("; ", DosingTimes.Select(x => x.ToString()));
            
    }
}
