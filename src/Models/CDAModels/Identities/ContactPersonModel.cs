using CDA.Viewer.Models.CDAModels.BaseDataTypes;

namespace CDA.Viewer.Models.CDAModels.Identities
{
    /// <summary>
    /// A person to contact about the patient, with the relationship to the patient.
    /// </summary>
    public class ContactPersonModel : PersonModel
    {
        public RelationshipModel RelationshipToPatientCode { get; set; }
    }
}
