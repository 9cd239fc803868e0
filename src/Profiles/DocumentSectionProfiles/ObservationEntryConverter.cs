/*
 * Turns an observation entry's XML element into a specialised observation model, chosen by the
 * root of its templateId. Convert first fills the common fields on the destination it is given: a
 * display name from GetObservationType, the effective time and the status. It then passes that
 * destination to the chosen subtype's constructor and lets the mapper fill the subtype's own
 * members from the same element. An element with no known templateId root comes back as the
 * destination it arrived with. For pregnancy and social history entries, code tables name codes
 * that carry no displayName.
 */
using AutoMapper;
using System;
using System.Collections.Generic;
using System.Xml;
using System.Linq;
using CDA.Viewer.Models.CDAModels;
using CDA.Viewer.Models.CDAModels.BaseDataTypes;
using CDA.Viewer.Models.CDAModels.SectionModels.EntriesModels;
using CDA.Viewer.Models.Types;

namespace CDA.Viewer.Profiles.DocumentSectionProfiles
{
    public class ObservationEntryConverter : ITypeConverter<XmlElement, ObservationEntryModel> {
        /// <summary>
        /// Decides the subtype Convert builds; the first templateId child whose root is a key here
        /// wins, so an element listing several known roots gets the one that comes first in the
        /// XML.
        /// </summary>
        private readonly Dictionary<string, Type> _observationDictionary = new Dictionary<string, Type>
        {
            {"1.3.6.1.4.1.19376.1.5.3.1.4.13.5", typeof(PregnancyObservationEntryModel) },
            {"1.3.6.1.4.1.19376.1.5.3.1.4.13.4", typeof(SocialHistoryObservationEntryModel) },
            {"1.3.6.1.4.1.12559.11.10.1.3.1.3.25", typeof(BloodGroupObservationEntryModel) },
            {"1.3.6.1.4.1.19376.1.5.3.1.4.6", typeof(AllergyObservationModel) },
            {"1.3.6.1.4.1.19376.1.5.3.1.4.13.2", typeof(VitalSignObservationEntryModel)},
            {"1.3.6.1.4.1.19376.1.5.3.1.4.5", typeof(ProblemObservationModel)}
        };
        /// <summary>
        /// Pairs a subtype with the code-to-name table GetObservationType falls back on; subtypes
        /// not listed here use displayName alone.
        /// </summary>
        private readonly Dictionary<Type, IDictionary<string, string>> _entryTypeDictionary;
        private readonly Dictionary<string, string> _habitNamesDictionary = new Dictionary<string, string>
        {
            {"229819007", "Smoking"},
            {"256235009", "Exercise"},
            {"160573003", "ETOH (Alcohol) Use"},
            {"364393001", "Nutritional observable"},
            {"364703007", "Employment detail"},
            {"425400000", "Toxic exposure status"},
            {"363908000", "Details of drug misuse behavior"},
            {"228272008", "Health-related behavior"}
        };

        private readonly Dictionary<string, string> _estimationMethodsDictionary = new Dictionary<string, string>
        {
            {"11778-8", "Delivery date estimated (clinical)"},
            {"11779-6", "Delivery date estimated from last menstrual period"},
            {"11780-4", "Delivery date estimated from ovulation"}
        };

        /// <summary>
        /// The type table is filled here because a field initializer cannot refer to the other
        /// instance fields it holds.
        /// </summary>
        public ObservationEntryConverter() {
            _entryTypeDictionary = new Dictionary<Type, IDictionary<string, string>>
            {
                { typeof(PregnancyObservationEntryModel), _estimationMethodsDictionary },
                { typeof(SocialHistoryObservationEntryModel), _habitNamesDictionary }
            };
        }

        public ObservationEntryModel Convert(XmlElement source, ObservationEntryModel destination,
            ResolutionContext context) {
            // For example, with templateId roots X (unknown) then
            // "1.3.6.1.4.1.19376.1.5.3.1.4.13.2", X is passed over and the subtype is
            // VitalSignObservationEntryModel.
            string templateId = source.ChildNodes.OfType<XmlElement>().FirstOrDefault(x =>
                    x.LocalName == "templateId" && _observationDictionary.ContainsKey(x.GetAttribute("root")))?
                .GetAttribute("root");
            if (string.IsNullOrEmpty(templateId) || !_observationDictionary.ContainsKey(templateId))
                return destination;

            var sourceObservations = source.ChildNodes.OfType<XmlElement>().ToList();
            var subType = _observationDictionary[templateId];
            // The element must have a code child, since First throws when none matches.
            destination.ObservationType = GetObservationType(
                sourceObservations.First(x => x.LocalName == "code"), subType);

            // The effective time is mapped as an interval first; if the mapper fails with a
            // mapping exception, the same element is mapped again as a single nullable date value.
            try {
                destination.EffectiveTime = Mapper.Map<TimeInterval>(
                sourceObservations.First(x => x.LocalName == "effectiveTime"));
            }
            catch (AutoMapperMappingException) {
                destination.EffectiveTime = Mapper.Map<ValueModel<DateTime?>>(
                    sourceObservations.First(x => x.LocalName == "effectiveTime"));
            }

            // The status code attribute is parsed ignoring case; a missing statusCode element or
            // text that is not an enum name leaves the status null.
            destination.ObservationStatus = Enum.TryParse(
                sourceObservations.FirstOrDefault(x=> x.LocalName == "statusCode")?.GetAttribute("code"),
                true,
                out StatusCodeEnum statusCode) ? statusCode : default(StatusCodeEnum?);

            // The subtype needs a public constructor taking the filled destination, or Activator
            // throws.
            object observationObj = Activator.CreateInstance(subType, destination);

            // Mapping uses the runtime types, so the subtype's own map fills its members, and that
            // new object, not the destination, is returned.
            var entryModel = Mapper.Map(source, observationObj, source.GetType(), subType);

            return (ObservationEntryModel)entryModel;
        }

        /// <summary>
        /// Gives a null-flavored value when the code has a null flavor, otherwise a name from
        /// displayName or, for table-backed subtypes, from the code table.
        /// </summary>
        private ValueModel<string> GetObservationType(XmlElement src, Type entryType) {
            var nullFlavorFieldModel = Mapper.Map<NullFlavorFieldModel>(src);

            var valueModel = new ValueModel<string>() { NullFlavor = nullFlavorFieldModel.NullFlavor };

            // A null flavor takes the place of a name, so Value stays unset.
            if (valueModel.NullFlavor.HasValue)
                return valueModel;
            if (!_entryTypeDictionary.ContainsKey(entryType)) {
                // With no code table, an empty or missing displayName gives an empty Value.
                valueModel.Value = src.GetAttribute("displayName");
                return valueModel;
            }
            var selector = _entryTypeDictionary[entryType];

            // For pregnancy and social history entries with no displayName, the name comes from
            // the code table; a code not in that table is shown as it is.
            valueModel.Value = string.IsNullOrEmpty(src.GetAttribute("displayName")) ?
                    (selector.TryGetValue(src.GetAttribute("code"), out var name) ? name : src.GetAttribute("code")) : src.GetAttribute("displayName");

            return valueModel;

        }



    }
}
