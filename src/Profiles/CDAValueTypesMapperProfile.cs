/*
 * Builds the AutoMapper maps that turn CDA XML elements into viewer models: plain values (dates,
 * strings, numbers), null-flavor markers, coded items, time intervals and dosing-frequency shapes.
 * Composite maps point their members at child elements such as low, high, period, phase, width,
 * offset and comp, and AutoMapper then maps each child with the element-level map for that
 * member's type, so the maps here build on one another. Many maps include the NullFlavorFieldModel
 * base so that a nullFlavor attribute is read through ParseNullFlavor. The constructor registers
 * every map, including those from CreateFrequencyMapping, while the eventCodeDictionary field
 * supplies readable text for ParseEventCode.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using AutoMapper;
using CDA.Viewer.Models;
using CDA.Viewer.Models.CDAModels.BaseDataTypes;
using CDA.Viewer.Models.CDAModels.Identities;
using CDA.Viewer.Models.Types;
using CDA.Viewer.Models.Types.Frequency;
using static System.Int32;
using static CDA.Viewer.Models.Types.EventCodeEnum;

namespace CDA.Viewer.Profiles
{
    public class CDAValueTypesMapperProfile : Profile
    {
        public CDAValueTypesMapperProfile()
        {
            // Open generic map for ValueModel of any T: Value is mapped from the whole element, so
            // AutoMapper uses the XmlElement-to-T map, for example the string or DateTime? map
            // below. When nullFlavor is present, the precondition skips Value, so it keeps its
            // default and only the included NullFlavor is filled.
            CreateMap(typeof(XmlElement), typeof(ValueModel<>))
                .IncludeBase(typeof(XmlElement), typeof(NullFlavorFieldModel))
                .ForMember("Value",
                    opt =>
                    {
                        opt.PreCondition(src =>
                            !((XmlElement) src).HasAttribute("nullFlavor"));
                        opt.MapFrom(src => src);
                    });


            // A value attribute takes priority over text content, so both a value attribute on an
            // empty element and a date written as element text are accepted. DateTimeConverter
            // does the parsing.
            CreateMap<XmlElement, DateTime?>()
                .ConvertUsing(src => src.HasAttribute("value")
                    ? DateTimeConverter.ConvertDateStringToDateObj(src.GetAttribute("value"))
                    : DateTimeConverter.ConvertDateStringToDateObj(src.InnerText));
            // A date that may not be missing, such as a phase's start, is read the same way.
            CreateMap<XmlElement, DateTime>()
                .ConvertUsing((src, dest, context) => context.Mapper.Map<DateTime?>(src).GetValueOrDefault());

            // Follows the same rule as dates. InnerText joins the text of all descendants when the
            // element has children.
            CreateMap<XmlElement, string>()
                .ConvertUsing(src => src.HasAttribute("value") ? src.GetAttribute("value") : src.InnerText);

            // NullFlavor stays null when the attribute is absent or names no NullFlavorEnum
            // member.
            CreateMap<XmlElement, NullFlavorFieldModel>()
                .ForMember(dest => dest.NullFlavor,
                    opt =>
                        opt.MapFrom(src => ParseNullFlavor(src)));


            // Enum.Parse ignores case but throws when the code attribute names no GenderCodeEnum
            // member.
            CreateMap<XmlElement, GenderCodeEnum>()
                .ConvertUsing(src => Enum.Parse<GenderCodeEnum>(src.GetAttribute("code"), true));


            CreateMap<XmlElement, RelationshipModel>()
                .ForMember(dest => dest.Code, opt => opt.MapFrom(src => src.GetAttribute("code")))
                .ForMember(dest => dest.DisplayName, opt => opt.MapFrom(src => src.GetAttribute("displayName")));

            // Reference comes from the value attribute of the first reference child. Text is the
            // InnerText of the whole element, so it also includes any text inside that child.
            CreateMap<XmlElement, ReferencedText>()
                .IncludeBase<XmlElement, NullFlavorFieldModel>()
                .ForMember(dest => dest.Reference,
                    opt => opt.MapFrom(src => src.OfType<XmlElement>().FirstOrDefault(x => x.LocalName == "reference")
                        .GetAttribute("value")))
                .ForMember(dest => dest.Text,
                    opt => opt.MapFrom(src => src.InnerText));

            // low is looked up with First, so it must exist, while high is looked up with
            // FirstOrDefault, so it may be missing.
            CreateMap<XmlElement, TimeInterval>()
                .ForMember(dest => dest.StartTime,
                    opt => opt.MapFrom(src => src.OfType<XmlElement>().First(x => x.LocalName == "low")))
                .ForMember(dest => dest.FinishTime,
                    opt => opt.MapFrom(src => src.OfType<XmlElement>().FirstOrDefault(x => x.LocalName == "high")));

            CreateFrequencyMapping();
        }


        /// <summary>
        /// Matches the nullFlavor attribute to an enum member name, ignoring case, and returns null
        /// instead of throwing when nothing matches.
        /// </summary>
        public static NullFlavorEnum? ParseNullFlavor(XmlElement src)
        {
            return Enum.TryParse(src.GetAttribute("nullFlavor"),
                true, out NullFlavorEnum nullFlavor)
                ? (NullFlavorEnum?) nullFlavor
                : null;
        }

        private void CreateFrequencyMapping()
        {
            // InvariantCulture makes a value such as "2.5" parse as 2.5 whatever the current
            // thread culture is.
            CreateMap<XmlElement, Dosing>()
                .ForPath(dest => dest.Units, opt => opt.MapFrom(src => src.GetAttribute("unit")))
                .ForPath(dest => dest.Value, opt => opt.MapFrom(src => Double.Parse(src.GetAttribute("value"), CultureInfo.InvariantCulture)));

            // Both preconditions skip Unit and Value on a null-flavored element, so Double.Parse
            // is never tried on it. NullFlavor still comes from the included base map.
            CreateMap<XmlElement, UnitValue>()
                .IncludeBase<XmlElement, NullFlavorFieldModel>()
                .ForMember(dest => dest.Unit,
                    opt =>
                        {
                            opt.PreCondition(src => !src.HasAttribute("nullFlavor"));
                            opt.MapFrom(src => src.GetAttribute("unit"));
                        })
                .ForMember(dest => dest.Value,
                    opt =>
                        {
                            opt.PreCondition(src => !src.HasAttribute("nullFlavor"));
                            opt.MapFrom(src => Double.Parse(src.GetAttribute("value"), CultureInfo.InvariantCulture));
                        });
            // Which concrete frequency an element becomes is decided by FrequencyConverter, not by
            // this profile.
            CreateMap<XmlElement, IFrequency>().ConvertUsing(new FrequencyConverter());
            // The period child supplies Unit, Value and, through its first child node,
            // ValueDeviation. The phase child, if present, is mapped with the PhaseModel map.
            CreateMap<XmlElement, PeriodicFrequency>()

                //frequency->period
                .ForMember(dest => dest.Unit, opt =>
                    opt.MapFrom(src => src.OfType<XmlElement>().FirstOrDefault(x =>
                            x.LocalName == "period")
                        .GetAttribute("unit")))
                .ForMember(dest => dest.Value,
                    opt =>
                        opt.MapFrom(src =>
                            Double.Parse(src.OfType<XmlElement>().FirstOrDefault(x => x.LocalName == "period")
                                .GetAttribute("value"), CultureInfo.InvariantCulture)))
                //frequency->period->"repetitions"
                .ForMember(dest => dest.ValueDeviation,
                    opt => opt.MapFrom(src => src.OfType<XmlElement>()
                        .FirstOrDefault(x => x.LocalName == "period").FirstChild))

                //frequency->phase
                .ForMember(dest => dest.Phase,
                    opt => opt.MapFrom(src => src.OfType<XmlElement>().FirstOrDefault(x => x.LocalName == "phase")));

            // width and low are both found with First, so a phase without either of them fails to
            // map.
            CreateMap<XmlElement, PhaseModel>()
                .IncludeBase<XmlElement, NullFlavorFieldModel>()

                //fr->phase->width
                .ForMember(dest => dest.Duration,
                    opt =>
                        opt.MapFrom(src => src.OfType<XmlElement>().First(x => x.LocalName == "width")))
                //fr->phase->low
                .ForMember(dest => dest.StartTime,
                    opt =>
                        opt.MapFrom(src => src.OfType<XmlElement>().First(x =>
                            x.LocalName == "low")));


            // Reuses the UnitValue member maps, and through them the null-flavor handling, and
            // adds ItemName from displayName.
            CreateMap<XmlElement, NamedItemFrequency>()
                .IncludeBase<XmlElement, UnitValue>()
                .ForMember(dest => dest.ItemName,
                    opt => opt.MapFrom(src => src.GetAttribute("displayName")));

            // EventType is readable text, not the enum, because ParseEventCode returns a string.
            // Offset is mapped from the first child node of the offset element.
            CreateMap<XmlElement, EventBasedFrequency>()
                //fr->event
                .ForMember(dest => dest.EventType, opt => opt.MapFrom(src => ParseEventCode(src)))
                //fr->offset
                .ForMember(dest => dest.Offset,
                    opt => opt.MapFrom(src => src.OfType<XmlElement>().FirstOrDefault(x =>
                        x.LocalName == "offset").FirstChild));

            // Each comp child is one dosing time.
            CreateMap<XmlElement, VariousTimesFrequency>()
                .IncludeBase<XmlElement, NullFlavorFieldModel>()
                .ForMember(dest => dest.DosingTimes,
                    opt => opt.MapFrom(src => src.OfType<XmlElement>().Where(x => x.LocalName == "comp")));
        }

        /// <summary>
        /// Used only by ParseEventCode. An event code that parses but has no entry here is shown by
        /// its enum name instead.
        /// </summary>
        private readonly Dictionary<EventCodeEnum, string> eventCodeDictionary =
            new Dictionary<EventCodeEnum, string>()
            {
                {AC, "before meal"},
                {ACD, "before lunch"},
                {ACM, "before breakfast"},
                {ACV, "before dinner"},
                {HS, "Prior to beginning a regular period of extended sleep (this would exclude naps). Note that this might occur at different times of day depending on a person's regular sleep schedule."},
                {IC, "between meals"},
                {ICD, "between lunch and dinner"},
                {ICM, "between breakfast and lunch"},
                {ICV, "between dinner and the hour of sleep"},
                {PC, "after meal"},
                {PCD, "after lunch"},
                {PCM, "after breakfast"},
                {PCV, "after dinner"}
            };

        /// <summary>
        /// Example: an event child with code "acm" parses, ignoring case, to ACM and returns
        /// "before breakfast". A code that names no member is returned unchanged, and with no event
        /// child eventCode is null, TryParse fails, and null is returned.
        /// </summary>
        private string ParseEventCode(XmlElement src)
        {
            var eventCode = src.OfType<XmlElement>().FirstOrDefault(x => x.LocalName == "event")
                ?.GetAttribute("code");
            var eventCodeEnum = Enum.TryParse(eventCode,
                true, out EventCodeEnum parsedEventCode)
                ? (EventCodeEnum?) parsedEventCode
                : null;
            return !eventCodeEnum.HasValue ?
                eventCode :
                eventCodeDictionary.ContainsKey(eventCodeEnum.Value)
                    ? eventCodeDictionary[eventCodeEnum.Value]
                    : eventCodeEnum.ToString();
        }
    }
}
