using CDA.Viewer.Models.CDAModels.BaseDataTypes;

namespace CDA.Viewer.Models.CDAModels.ContactModels
{
    /// <summary>
    /// Base of a person's or an organisation's contacts: addresses and telecoms.
    /// </summary>
    public abstract class ContactModel : NullFlavorFieldModel
    {
    }
}
