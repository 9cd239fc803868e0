/*
 * Turns a timing XML element into one concrete IFrequency, chosen by its xsi:type attribute and
 * filled in by the static AutoMapper mapper.
 */
using System;
using AutoMapper;
using CDA.Viewer.Models.Types.Frequency;
using System.Xml;

namespace CDA.Viewer.Profiles
{
    public class FrequencyConverter :
        ITypeConverter<XmlElement, IFrequency>
    {
        public IFrequency Convert(XmlElement source, IFrequency destination, ResolutionContext context)
        {
            switch (source.GetAttribute("xsi:type"))
            {
                case "PIVL_TS":
                    return Mapper.Map<PeriodicFrequency>(source);
                case "EIVL_TS":
                    return Mapper.Map<EventBasedFrequency>(source);
                case "SXPR_TS":
                    return Mapper.Map<VariousTimesFrequency>(source);
                default:
                    // Any other or missing type falls back to a point in time, mapped onto a new
                    // instance created here.
                    return Mapper.Map(source, new PointInTimeFrequency());
            }
        }
    }
}
