using CDA.Viewer.Models.CDAModels.BaseDataTypes;
using CDA.Viewer.Models.CDAModels.ContactModels;
using System.Collections.Generic;

namespace CDA.Viewer.Models.CDAModels.Identities
{
    /// <summary>
    /// A person with a full name and contacts.
    /// </summary>
    public class PersonModel : NullFlavorFieldModel
    {
        public string FullName { get; set; }
        public IList<ContactModel> ContactList { get; set; }
    }
}
