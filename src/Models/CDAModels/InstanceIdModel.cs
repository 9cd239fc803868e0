/*
 * Holds an identifier's extension and assigning authority, plus a flag for whether it may be
 * displayed.
 */
using CDA.Viewer.Models.CDAModels.BaseDataTypes;

namespace CDA.Viewer.Models.CDAModels
{
    public class InstanceIdModel:NullFlavorFieldModel
    {
        public bool IsDisplayable { get; set; }
        public string Extension { get; set; }
        public string AssigningAuthority { get; set; }
    }
}
