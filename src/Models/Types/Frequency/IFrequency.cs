namespace CDA.Viewer.Models.Types.Frequency
{
    /// <summary>
    /// A dosing frequency of any kind: periodic, event based or a point in time.
    /// </summary>
    public interface IFrequency
    {
    }
}
