/*
 * Builds AutoMapper maps that turn observation XML elements into entry models for pregnancy, blood
 * group, social history, allergy, problem and vital sign observations. The constructor registers
 * the maps. The private helpers it calls read attributes such as code, displayName and nullFlavor
 * from child elements, and they turn codes into labels through the fixed dictionaries held as
 * fields. Allergy mapping walks nested observations to collect severity, substance, reactions and
 * effective time. It also calls the static AutoMapper mapper for text and time values, so those
 * target types need maps in that mapper's configuration before an allergy is mapped.
 */
using AutoMapper;
using CDA.Viewer.Models.CDAModels.BaseDataTypes;
using CDA.Viewer.Models.CDAModels.SectionModels.EntriesModels;
using CDA.Viewer.Models.Types;
using System.Collections.Generic;
using System;
using Microsoft.Extensions.Localization;
using System.Xml;
using System.Linq;
using CDA.Viewer.Models.CDAModels.SectionModels;
using CDA.Viewer.Models.Types.Frequency;

namespace CDA.Viewer.Profiles.DocumentSectionProfiles
{
    public class ObservationMapperProfile : Profile
    {
        /// <summary>
        /// Fallback labels for vital sign codes, used only when the code element has no
        /// displayName. An unlisted code yields a null value rather than an error.
        /// </summary>
        private Dictionary<string, string> _vitalSignsDictionary = new Dictionary<string, string>()
        {
            { "8480-6", "Intravascular systolic" },
            { "8462-4", "Intravascular diastolic" }
        };

        /// <summary>
        /// Labels for allergy observation codes, read only when there is no displayName. The
        /// indexer lookup throws KeyNotFoundException for a code missing here.
        /// </summary>
        private Dictionary<string, string> _codeToAllergyTypeDict = new Dictionary<string, string>()
        {
            { "419199007" , "Allergy to Substance"},
            { "416098002" , "Drug allergy"},
            { "59037007" , "Drug intolerance"},
            { "414285001" , "Food allergy"},
            { "235719002" , "Food intolerance"},
            { "29544009" , "Intolerance"},
            { "420134006" , "Propensity to adverse reactions"},
            { "419511003" , "Propensity to adverse reactions to drug"},
            { "418471000" , "Propensity to adverse reactions to food"},
            { "418038007" , "Propensity to adverse reactions to substance"}
        };

        /// <summary>
        /// Labels for problem observation codes, read only when there is no displayName. The
        /// indexer lookup throws KeyNotFoundException for a code missing here.
        /// </summary>
        private Dictionary<string, string> _codeToProblemTypeDict = new Dictionary<string, string>()
        {
            {"404684003" , "Clinical finding"},
            {"409586006" , "Complaint"},
            { "282291009" , "Diagnosis interpretation"},
            { "64572001" , "Disease"},
            { "248536006" , "Finding of functional performance and activity"},
            { "418799008" , "Finding reported by subject or history provider"},
            { "55607006" , "Problem"}
        };

        /// <summary>
        /// Severity labels shared by the allergy-level and reaction-level severity lookups in
        /// GetAllergyModel; for example, code 6736007 becomes Moderate.
        /// </summary>
        private Dictionary<string, string> _allergySeverityDictionary = new Dictionary<string, string>()
        {
            {"442452003", "Life threatening severity"},
            {"255604002" , "Mild"},
            {"371923003" , "Mild to moderate"},
            {"6736007" , "Moderate"},
            {"371924009" , "Moderate to severe"},
            {"24484000" , "Severe"}
        };

        /// <summary>
        /// The only source of blood group labels. GetBloodGroup reads the code and ignores
        /// displayName, so every value without a null flavor must use one of these codes.
        /// </summary>
        private readonly IDictionary<string, string> _bloodGroupDictionary = new Dictionary<string, string>
        {
            { "112144000" , "Blood group A" },
            { "278152006" , "Blood group A Rh(D) negative" },
            { "278149003" , "Blood group A Rh(D) positive" },
            { "165743006" , "Blood group AB" },
            { "278154007" , "Blood group AB Rh(D) negative" },
            { "278151004" , "Blood group AB Rh(D) positive" },
            { "112149005" , "Blood group B" },
            { "278153001" , "Blood group B Rh(D) negative" },
            { "278150003" , "Blood group B Rh(D) positive" },
            { "58460004" , "Blood group O" },
            { "278148006" , "Blood group O Rh(D) negative" },
            { "278147001" , "Blood group O Rh(D) positive" }
        };

        public ObservationMapperProfile()
        {
            // The expected date is the observation's value, a point in time.
            CreateMap<XmlElement, PregnancyObservationEntryModel>()
                .ForMember(dest => dest.ExpectedBirthDateEstimation,
                          opt => opt.MapFrom(src => DateTimeConverter.ConvertDateStringToDateObj(src.ChildNodes.OfType<XmlElement>()
                                                                     .First(x => x.LocalName == "value").GetAttribute("value"))));

            // Every value child becomes one entry in ObservedBloodGroup, in document order.
            CreateMap<XmlElement, BloodGroupObservationEntryModel>()
                .ForMember(dest => dest.ObservedBloodGroup,
                          opt => opt.MapFrom(src => GetBloodGroup(src.ChildNodes.OfType<XmlElement>()
                                                                     .Where(x => x.LocalName == "value"))));

            // The value children are passed as a sequence, and AutoMapper must convert that
            // sequence into the Frequency member's type.
            CreateMap<XmlElement, SocialHistoryObservationEntryModel>()
                .ForMember(dest => dest.Frequency,
                           opt => opt.MapFrom(src => src.ChildNodes.OfType<XmlElement>()
                                                         .Where(x => x.LocalName == "value")));

            // First throws InvalidOperationException if the observation has no code child, so a
            // code element is required here. ObservedAllergies is built from the whole observation
            // element.
            CreateMap<XmlElement, AllergyObservationModel>()
                .ForMember(dest => dest.ObservationType,
                           opt => opt.MapFrom(src => ConvertCodeToAllergyType(src.ChildNodes.OfType<XmlElement>()
                                                                .First(x => x.LocalName == "code"))))
                .ForMember(dest => dest.ObservedAllergies,
                           opt => opt.MapFrom(src => GetAllergyModel(src)));

            // ObservationResult is ignored, so this map leaves it at whatever the model itself
            // initialises.
            CreateMap<XmlElement, ProblemObservationModel>()
                .ForMember(dest => dest.ObservationType,
                           opt => opt.MapFrom(src => ConvertCodeToProblemType(src.ChildNodes.OfType<XmlElement>()
                                                                .First(x => x.LocalName == "code"))))
                .ForMember(dest => dest.ObservationResult,
                           opt => opt.Ignore());

            // Both a code and a value child are required. Value receives the raw value element,
            // and AutoMapper converts it to the member's type.
            CreateMap<XmlElement, VitalSignObservationEntryModel>()
                .ForMember(dest => dest.ObservationType,
                           opt => opt.MapFrom(src => ConvertCodeToVitalSignsType(src.ChildNodes.OfType<XmlElement>()
                                                                .First(x => x.LocalName == "code"))))
                .ForMember(dest => dest.Value,
                           opt => opt.MapFrom(src => src.ChildNodes.OfType<XmlElement>()
                                                         .First(x => x.LocalName == "value")));
        }

        /// <summary>
        /// Unlike the allergy and problem converters, this one hands null flavor parsing to
        /// CDAValueTypesMapperProfile.ParseNullFlavor, and an unknown code gives null instead of
        /// throwing.
        /// </summary>
        private ValueModel<string> ConvertCodeToVitalSignsType(XmlElement src)
        {
            ValueModel<string> result = new ValueModel<string>
            {
                NullFlavor = CDAValueTypesMapperProfile.ParseNullFlavor(src)
            };

            if (result.NullFlavor == null)
            {
                // displayName wins over the code. For example, code 8480-6 with no displayName
                // gives Intravascular systolic, while an unlisted code with no displayName leaves
                // Value null.
                result.Value = src.HasAttribute("displayName")
                          ? src.GetAttribute("displayName")
                          : _vitalSignsDictionary.ContainsKey(src.GetAttribute("code"))
                            ? _vitalSignsDictionary[src.GetAttribute("code")]
                            : null;
            }

            return result;
        }

        private ValueModel<string> ConvertCodeToAllergyType(XmlElement src)
        {
            string nullFlavor = src.HasAttribute("nullFlavor") ? src.GetAttribute("nullFlavor") : null;
            // A nullFlavor attribute that parses case-insensitively into NullFlavorEnum marks the
            // value as absent. A missing or unparseable attribute leaves nullFlavorEnum null, so a
            // label is looked up.
            NullFlavorEnum? nullFlavorEnum = Enum.TryParse(nullFlavor, true, out NullFlavorEnum value) ? value : default(NullFlavorEnum?);

            string res = null;
            if(nullFlavorEnum == null)
            {
                // For example, code 416098002 without a displayName gives Drug allergy. When a
                // displayName is present, that text is used whatever the code.
                res = src.HasAttribute("displayName") ? src.GetAttribute("displayName") : _codeToAllergyTypeDict[src.GetAttribute("code")];
            }

            return new ValueModel<string>()
            {
                NullFlavor = nullFlavorEnum,
                Value = res
            };
        }

        /// <summary>
        /// Follows the same steps as ConvertCodeToAllergyType, but looks codes up in the problem
        /// type dictionary.
        /// </summary>
        private ValueModel<string> ConvertCodeToProblemType(XmlElement src)
        {
            string nullFlavor = src.HasAttribute("nullFlavor") ? src.GetAttribute("nullFlavor") : null;
            NullFlavorEnum? nullFlavorEnum = Enum.TryParse(nullFlavor, true, out NullFlavorEnum value) ? value : default(NullFlavorEnum?);

            string res = null;
            if (nullFlavorEnum == null)
            {
                // For example, code 55607006 with no displayName gives Problem.
                res = src.HasAttribute("displayName") ? src.GetAttribute("displayName") : _codeToProblemTypeDict[src.GetAttribute("code")];
            }

            return new ValueModel<string>()
            {
                NullFlavor = nullFlavorEnum,
                Value = res
            };
        }

        /// <summary>
        /// Assembles the allergy from direct children of the observation: a severity
        /// sub-observation, the substance from a participant or value element, all reaction
        /// sub-observations and the observation's own effectiveTime.
        /// </summary>
        private AllergyModel GetAllergyModel(XmlElement src)
        {
            List<XmlElement> allergyObservationChildNodes = src.ChildNodes.OfType<XmlElement>().ToList();

            // A child counts as the severity observation when its first child holds a templateId
            // with this root. Only the first match is used, and the null check skips children that
            // have no first child.
            XmlElement severityObservation = allergyObservationChildNodes
                                               .FirstOrDefault(x => x.FirstChild?.ChildNodes != null
                                                                    && x.FirstChild.ChildNodes.OfType<XmlElement>().Any(y => y.LocalName == "templateId"
                                                                                        && y.GetAttribute("root") == "1.3.6.1.4.1.19376.1.5.3.1.4.1"));

            // The severity value must sit in the matched observation's first child. If that child
            // has no value element, First throws.
            XmlElement valueSeverityNode = severityObservation?.FirstChild.ChildNodes.OfType<XmlElement>().First(x => x.LocalName == "value");
            // A severity code not listed in the severity dictionary throws KeyNotFoundException,
            // which stops mapping of the whole allergy. A value without a code gives its display name.
            string severity = valueSeverityNode != null
                                  ? valueSeverityNode.HasAttribute("code") ? _allergySeverityDictionary[valueSeverityNode.GetAttribute("code")] : valueSeverityNode.GetAttribute("displayName")
                                  : string.Empty;

            List<XmlElement> descAllergySubstanceElements = allergyObservationChildNodes.Where(x => x.LocalName == "participant" || x.LocalName == "value").ToList();

            ValueModel<string> substance = new ValueModel<string>();
            XmlElement participantSubstance = descAllergySubstanceElements.FirstOrDefault(x => x.LocalName == "participant");
            // The code is read two levels down the participant, through its first child and then
            // that child's first child. With no participant, the substance stays empty until the
            // fallback below.
            XmlElement codeInsideParticipant = participantSubstance?.FirstChild.FirstChild.ChildNodes.OfType<XmlElement>().First(y => y.LocalName == "code");
            if (codeInsideParticipant != null)
            {
                // A missing nullFlavor attribute does not parse, so NullFlavor stays null.
                substance.NullFlavor = Enum.TryParse(codeInsideParticipant.GetAttribute("nullFlavor"), true, out NullFlavorEnum value) ? value : default(NullFlavorEnum?);
                substance.Value = codeInsideParticipant.HasAttribute("displayName") ? codeInsideParticipant.GetAttribute("displayName") : string.Empty;
            }

            // Fallback: an empty or missing participant displayName is replaced by the displayName
            // of the first value child. It is null when there is no value child.
            if(string.IsNullOrEmpty(substance.Value))
                substance.Value = descAllergySubstanceElements.FirstOrDefault(x => x.LocalName == "value")?.GetAttribute("displayName");


            // Unlike the severity lookup, every child carrying the reaction template root is kept,
            // so an allergy can have several reactions or none.
            IEnumerable<XmlElement> reactionObservations = allergyObservationChildNodes
                                .Where(x => x.FirstChild?.ChildNodes != null
                                            && x.FirstChild.ChildNodes.OfType<XmlElement>().Any(y => y.LocalName == "templateId"
                                                            && y.GetAttribute("root") == "1.3.6.1.4.1.19376.1.5.3.1.4.5"));

            List<ReactionModel> reactionsModel = reactionObservations.Select(x =>
            {
                var reactionChildNodes = x.FirstChild.ChildNodes.OfType<XmlElement>().ToList();
                // Each reaction needs a text element, or First throws. Its text goes through the
                // static mapper to ReferencedText.
                var reactionText = AutoMapper.Mapper.Map<ReferencedText>(reactionChildNodes.First(y => y.LocalName == "text"));

                // Reaction severity is found among the reaction's own children, using the same
                // template root and the same code-or-displayName rules as the allergy-level
                // severity.
                XmlElement severityReactionObservation = reactionChildNodes
                                                             .FirstOrDefault(x => x.FirstChild?.ChildNodes != null
                                                                                  && x.FirstChild.ChildNodes.OfType<XmlElement>().Any(y => y.LocalName == "templateId"
                                                                                           && y.GetAttribute("root") == "1.3.6.1.4.1.19376.1.5.3.1.4.1"));
                XmlElement reactionSeverity = severityReactionObservation?.FirstChild.ChildNodes.OfType<XmlElement>().First(x => x.LocalName == "value");
                string reactionSeverityValue = reactionSeverity != null 
                                                   ? reactionSeverity.HasAttribute("code") ? _allergySeverityDictionary[reactionSeverity.GetAttribute("code")] : reactionSeverity.GetAttribute("displayName")
                                                   : string.Empty;

                // effectiveTime is optional for a reaction, so FirstOrDefault may hand null to the
                // mapper.
                TimeInterval observedTime = AutoMapper.Mapper.Map<TimeInterval>(reactionChildNodes.FirstOrDefault(y => y.LocalName == "effectiveTime"));
                
                return new ReactionModel()
                {
                    Severity = reactionSeverityValue,
                    ReactionText = reactionText,
                    ObservedTime = observedTime
                };
            }).ToList();

            // The allergy's own effectiveTime is a direct child of the observation and is kept
            // separate from each reaction's observed time.
            TimeInterval effectiveTime = AutoMapper.Mapper.Map<TimeInterval>(allergyObservationChildNodes
                                                                             .FirstOrDefault(x => x.LocalName == "effectiveTime"));
            return new AllergyModel
            {
                Severity = severity,
                AllergySubstance = substance,
                Reaction = reactionsModel,
                EffectiveTime = effectiveTime
            };
        }

        /// <summary>
        /// Returns one entry per value element, so an empty input gives an empty list.
        /// </summary>
        private IList<ValueModel<string>> GetBloodGroup(IEnumerable<XmlElement> srcElements)
        {
            List<ValueModel<string>> bloodGroups = new List<ValueModel<string>>();
            foreach (var element in srcElements)
            {
                NullFlavorEnum? nullFlavor = Enum.TryParse(element.GetAttribute("nullFlavor"), true, out NullFlavorEnum value) ? value : default(NullFlavorEnum?);

                // A value with a parsable nullFlavor keeps a null Value. Otherwise its code must
                // be in _bloodGroupDictionary or the indexer throws; for example, code 278147001
                // gives Blood group O Rh(D) positive.
                bloodGroups.Add(new ValueModel<string>()
                {
                    NullFlavor = nullFlavor,
                    Value = nullFlavor == null ? _bloodGroupDictionary[element.GetAttribute("code")] : default(string)
                });
            }

            return bloodGroups;
        } 
    }
}
