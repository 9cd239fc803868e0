using CDA.Viewer.Models.CDAModels.BaseDataTypes;
using CDA.Viewer.Models.CDAModels.ContactModels;
using System.Collections.Generic;

namespace CDA.Viewer.Models.CDAModels.Identities
{
    /// <summary>
    /// An organisation, such as the custodian or an author's organisation.
    /// </summary>
    public class OrganizationModel : NullFlavorFieldModel
    {
        public string DisplayName { get; set; }
        public InstanceIdModel HealthcareIdentifier { get; set; }
        public IList<ContactModel> ContactsList { get; set; }
        public string CountryCodeList { get; set; }
    }
}
