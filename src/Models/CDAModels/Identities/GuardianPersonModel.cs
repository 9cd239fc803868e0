namespace CDA.Viewer.Models.CDAModels.Identities
{
    /// <summary>
    /// A guardian of the patient.
    /// </summary>
    public class GuardianPersonModel : ContactPersonModel
    {
    }
}
