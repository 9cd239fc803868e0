using CDA.Viewer.Models.CDAModels.BaseDataTypes;
using System;

namespace CDA.Viewer.Models.CDAModels.Identities
{
    /// <summary>
    /// Who signed the document, when, and with which signature code.
    /// </summary>
    public class LegalAuthenticatorModel : NullFlavorFieldModel
    {
        public ValueModel<DateTime?> SigningTime { get; set; }
        /// <summary>
        /// The assigned entity, read like an author: its name is that of its assigned person.
        /// </summary>
        public AuthorModel AssignedPerson { get; set; }
        public RelationshipModel Code { get; set; }
    }
}
