/*
 * Describes one allergy: substance, severity, reactions and the time it was in effect.
 */
using CDA.Viewer.Models.CDAModels.BaseDataTypes;
using CDA.Viewer.Models.Types;
using System.Collections.Generic;

namespace CDA.Viewer.Models.CDAModels.SectionModels.EntriesModels
{
    public class AllergyModel
    {
        public string Severity { get; set; }
        public ValueModel<string> AllergySubstance { get; set; }
        public IList<ReactionModel> Reaction { get; set; }
        public TimeInterval EffectiveTime { get; set; }

        /// <summary>
        /// Appends the severity in parentheses only when it is non-empty. For example, substance X
        /// with severity "high" gives "X(high)", and with no severity just "X".
        /// </summary>
        public override string ToString()
        {
            return $"{AllergySubstance}{(string.IsNullOrEmpty(Severity)?string.Empty: "("+Severity+")")}";
        }
    }
}
