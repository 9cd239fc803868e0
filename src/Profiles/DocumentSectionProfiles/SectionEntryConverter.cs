/*
 * AutoMapper converter that picks a concrete entry type from an XML element's templateId and
 * builds it. It takes the first templateId child whose root is a dictionary key. It maps each
 * entryRelationship's first child into the related entries and maps the text element into
 * narrative text, then passes both to the type's constructor. Finally it maps the element onto the
 * new object as its runtime type.
 */
using AutoMapper;
using CDA.Viewer.Models.CDAModels.SectionModels;
using CDA.Viewer.Models.CDAModels.SectionModels.EntriesModels;
using CDA.Viewer.Models.Types;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace CDA.Viewer.Profiles.DocumentSectionProfiles
{
    public class SectionEntryConverter : ITypeConverter<XmlElement, SectionEntryBaseModel>
    {
        /// <summary>
        /// Two template ids map to ObservationEntryModel. Every type listed has an
        /// (IList&lt;SectionEntryBaseModel&gt;, ReferencedText) constructor, which Activator needs.
        /// </summary>
        private readonly Dictionary<string, Type> _entryTypeDictionary = new Dictionary<string, Type>()
        {
            { "1.3.6.1.4.1.12559.11.10.1.3.1.3.4", typeof(MedicationEntryModel) },          //medication
            { "1.3.6.1.4.1.19376.1.5.3.1.4.12", typeof(SubstanceAdministrationModel) },     //immunisation
            { "1.3.6.1.4.1.19376.1.5.3.1.4.5.1", typeof(ConcernEntryModel) },
            { "1.3.6.1.4.1.19376.1.5.3.1.4.13", typeof(ObservationEntryModel) },            //result
            { "2.16.840.1.113883.10.20.1.28", typeof(ObservationEntryModel) },
            { "1.3.6.1.4.1.19376.1.5.3.1.4.19", typeof(ProcedureEntryModel) },
            { "1.3.6.1.4.1.12559.11.10.1.3.1.3.5", typeof(SupplyEntryModel) },              //supply
            { "1.3.6.1.4.1.19376.1.5.3.1.4.13.1", typeof(VitalSignsEntryModel) },            //vitals
        };
        public SectionEntryBaseModel Convert(XmlElement source, SectionEntryBaseModel destination, ResolutionContext context)
        {
            string templateId = source.OfType<XmlElement>()?.FirstOrDefault(x => x.LocalName == "templateId" && _entryTypeDictionary.ContainsKey(x.GetAttribute("root")))?.GetAttribute("root");
            // Returns the destination unchanged when no known template is found.
            if (string.IsNullOrEmpty(templateId) || !_entryTypeDictionary.ContainsKey(templateId))
                return destination;
            var rootList = source.OfType<XmlElement>().ToList();
            var constructorType = _entryTypeDictionary[templateId];

            // Nested entries are mapped through AutoMapper too, so the whole relationship tree is
            // converted.
            var entriesList = Mapper.Map<IList<SectionEntryBaseModel>>(rootList
                                        .Where(x => x.LocalName == "entryRelationship")
                                        .Select(x => x.FirstChild));
            var narrativeText = Mapper.Map<ReferencedText>(rootList.FirstOrDefault(x => x.LocalName == "text"));
            var convertedObject = (SectionEntryBaseModel)Activator.CreateInstance(constructorType, entriesList, narrativeText);
            // Mapping to the runtime type applies that type's own map or converter.
            var entryModel = Mapper.Map(source, convertedObject, typeof(XmlElement), convertedObject?.GetType());

            // The map result is used rather than convertedObject, because a converter may return a
            // new instance, as ConcernEntryConverter does.
            return entryModel as SectionEntryBaseModel;
        }
    }
}
