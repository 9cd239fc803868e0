using CDA.Viewer.Models.CDAModels.BaseDataTypes;
using System;
using System.Collections.Generic;

namespace CDA.Viewer.Models.CDAModels.Identities
{
    /// <summary>
    /// The patient, with identifiers, birth date, gender and guardians.
    /// </summary>
    public class PatientModel : PersonModel
    {
        public IList<ValueModel<string>> PatientIdentifiers { get; set; }
        public ValueModel<DateTime?> BirthDate { get; set; }
        public GenderCodeEnum Gender { get; set; }
        public IList<GuardianPersonModel> GuardiansList { get; set; }
    }
}
