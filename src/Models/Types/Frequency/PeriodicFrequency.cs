/*
 * Periodic frequency with an optional deviation and phase.
 */
namespace CDA.Viewer.Models.Types.Frequency
{
    public class PeriodicFrequency:UnitValue, IFrequency
    {
        public UnitValue ValueDeviation { get; set; }
        public PhaseModel Phase { get; set; }
        /// <summary>
        /// For example, 8 and "h" give "8/h", and a deviation of 1/h gives "8/h(1/h)".
        /// </summary>
        public override string ToString()
        {
            return NullFlavor.HasValue ? NullFlavor.ToString() : ($"{Value}/{Unit}{(ValueDeviation == null ? string.Empty : $"({ValueDeviation})" )}");
        }
    }
}
