using System.Linq;

namespace CDA.Viewer.Models.CDAModels.ContactModels
{
    /// <summary>
    /// A postal address.
    /// </summary>
    public class AddressModel : ContactModel
    {
        public string AddressLine { get; set; }
        public string PostalCode { get; set; }
        public string City { get; set; }
        public string Country { get; set; }

        public override string ToString()
        {
            // The parts present are joined, for example "Main Street 1, 1000 Lyon, FR".
            return NullFlavor.HasValue ? NullFlavor.ToString()
                : string.Join(", ", new[] { AddressLine, $"{PostalCode} {City}".Trim(), Country }.Where(x => !string.IsNullOrEmpty(x)));
        }
    }
}
