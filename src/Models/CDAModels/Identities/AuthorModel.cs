/*
 * Describes one document author: display and full name, contacts, healthcare identifiers and the
 * organization represented. It inherits NullFlavorFieldModel.
 */
using CDA.Viewer.Models.CDAModels.BaseDataTypes;
using CDA.Viewer.Models.CDAModels.ContactModels;
using System.Collections.Generic;

namespace CDA.Viewer.Models.CDAModels.Identities
{
    public class AuthorModel:NullFlavorFieldModel
    {
        public string DisplayName { get; set; }
        public string FullName { get; set; }
        public IList<ContactModel> AuthorContactsList { get; set; }
        public IList<string> HealthcareIdentifiers { get; set; }
        public OrganizationModel RepresentedOrganization { get; set; }
    }
}
