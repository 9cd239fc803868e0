namespace CDA.Viewer.Models.CDAModels.ContactModels
{
    /// <summary>
    /// A telephone number, e-mail or other telecom address, such as "tel:+33123456".
    /// </summary>
    public class TelecomModel : ContactModel
    {
        public string Value { get; set; }

        public override string ToString()
            => NullFlavor.HasValue ? NullFlavor.ToString() : Value;
    }
}
