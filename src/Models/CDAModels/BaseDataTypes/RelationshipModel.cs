namespace CDA.Viewer.Models.CDAModels.BaseDataTypes
{
    /// <summary>
    /// A coded relationship, such as a contact person's relation to the patient.
    /// </summary>
    public class RelationshipModel
    {
        public string Code { get; set; }
        public string DisplayName { get; set; }
    }
}
