/*
 * Dose amount with units, rendered as value, space, units, for example "5 mg".
 */
namespace CDA.Viewer.Models.Types
{
    public class Dosing
    {
        public double Value { get; set; }
        public string Units { get; set; }

        public override string ToString()
        {
            return ($"{Value} {Units}");
        }
    }
}
