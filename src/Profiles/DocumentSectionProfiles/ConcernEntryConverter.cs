/*
 * AutoMapper converter that turns a concern XML element into a specific concern subtype. It takes
 * the first templateId child whose root is a dictionary key. It fills status and effective time on
 * the incoming destination, then builds the subtype through that subtype's copy constructor.
 * Finally it maps the element again onto the new object, so subtype-specific maps also run.
 */
using AutoMapper;
using CDA.Viewer.Models.CDAModels.SectionModels.EntriesModels;
using CDA.Viewer.Models.Types;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace CDA.Viewer.Profiles.DocumentSectionProfiles
{
    public class ConcernEntryConverter : ITypeConverter<XmlElement, ConcernEntryModel>
    {
        //1.3.6.1.4.1.19376.1.5.3.1.4.5.3 ---allergy
        //1.3.6.1.4.1.19376.1.5.3.1.4.5.2 ---problem

        private readonly Dictionary<string, Type> _concernDictionary = new Dictionary<string, Type>()
        {
            { "1.3.6.1.4.1.19376.1.5.3.1.4.5.3", typeof(AllergyConcernEntryModel) },
            { "1.3.6.1.4.1.19376.1.5.3.1.4.5.2", typeof(ProblemConcernEntryModel) },
        };
        public ConcernEntryModel Convert(XmlElement source, ConcernEntryModel destination, ResolutionContext context)
        {
            //trying to get any templateId equal to concern entry one
            string templateId = source.OfType<XmlElement>()?.FirstOrDefault(x => x.LocalName == "templateId" && _concernDictionary.ContainsKey(x.GetAttribute("root")))?.GetAttribute("root");
            // For an unknown template, the destination is returned unchanged.
            if (string.IsNullOrEmpty(templateId) || !_concernDictionary.ContainsKey(templateId))
                return destination;
            var rootList = source.OfType<XmlElement>().ToList();
            var constructorType = _concernDictionary[templateId];

            // The statusCode code is parsed case-insensitively. If the element or code is missing,
            // TryParse fails and Status is null.
            destination.Status = Enum.TryParse<StatusCodeEnum>(rootList.FirstOrDefault(x => x.LocalName == "statusCode")?.GetAttribute("code"), true, out StatusCodeEnum statusEnum) ? (StatusCodeEnum?)statusEnum : null;
            destination.EffectiveTime = Mapper.Map<TimeInterval>(rootList.FirstOrDefault(x => x.LocalName == "effectiveTime"));

            // Picks the constructor taking a ConcernEntryModel, copying the fields just set.
            var concernModel = (ConcernEntryModel)Activator.CreateInstance(constructorType, destination);
            // The new object is mapped as its own runtime type, so subtype members get filled.
            return (ConcernEntryModel)Mapper.Map(source, concernModel, source.GetType(), constructorType);
        }
    }
}
