/*
 * Picks a concrete section model for a CDA section element from its templateId root. It builds the
 * model from the code display name, title and rendered narrative text, then lets AutoMapper fill
 * the remaining members. A null return means the section has no registered templateId, so no model
 * is produced for it.
 */
using AutoMapper;
using CDA.Viewer.Models.CDAModels.SectionModels;
using CDA.Viewer.Utils.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace CDA.Viewer.Profiles.DocumentSectionProfiles
{
    public class SectionTypeConverter : ITypeConverter<XmlElement, DocumentSectionBaseModel>
    {
        /// <summary>
        /// Null when the profile had no service provider; the narrative is then an empty string.
        /// </summary>
        private IRazorPartialToStringRenderer _partialStringRenderer;
        /// <summary>
        /// Keys are exact templateId root strings, matched case-sensitively. Each value type is
        /// created through Activator, so it needs the constructor described below.
        /// </summary>
        private Dictionary<string, Type> SectionTypeDictionary = new Dictionary<string, Type>
        {
            #region MedicationsSection
            {"1.3.6.1.4.1.12559.11.10.1.3.1.2.3", typeof(MedicationSummarySectionModel) },
            {"1.3.6.1.4.1.19376.1.5.3.1.3.13", typeof(AllergySectionModel) },
            {"1.3.6.1.4.1.19376.1.5.3.1.3.23", typeof(ImmunizationSectionModel) },
            {"1.3.6.1.4.1.19376.1.5.3.1.3.8", typeof(PastIllnessesSectionModel) },
            {"1.3.6.1.4.1.19376.1.5.3.1.3.12", typeof(SurgeriesSectionModel) },
            {"1.3.6.1.4.1.19376.1.5.3.1.3.6", typeof(ActiveProblemsSectionModel) },
            #endregion
            #region ProceduresSection
            {"1.3.6.1.4.1.12559.11.10.1.3.1.2.4", typeof(MedicalDevicesSectionModel) },
            {"1.3.6.1.4.1.19376.1.5.3.1.1.9.50", typeof(CarePlanSectionModel) },
            {"1.3.6.1.4.1.19376.1.5.3.1.3.17", typeof(FunctionalStatusSectionModel) },
            {"1.3.6.1.4.1.19376.1.5.3.1.3.16.1", typeof(SocialHistorySectionModel) },
            #endregion
            #region ObservationSection
            {"1.3.6.1.4.1.19376.1.5.3.1.1.5.3.4", typeof(PregnancyHistorySectionModel) },
            {"1.3.6.1.4.1.19376.1.5.3.1.1.5.3.2", typeof(VitalSignsSectionModel) },
            {"1.3.6.1.4.1.12559.11.10.1.3.1.2.5", typeof(CodedResultsSectionModel) }
            #endregion
        };
        public SectionTypeConverter(IRazorPartialToStringRenderer partialStringRenderer) => _partialStringRenderer = partialStringRenderer;
        public DocumentSectionBaseModel Convert(XmlElement source, DocumentSectionBaseModel destination, ResolutionContext context)
        {
            // Only templateId children whose root is a key count, so with several templateIds the
            // first registered one wins; for example, an unknown root listed before a known one is
            // skipped.
            string templateId = source.OfType<XmlElement>().FirstOrDefault(x => x.LocalName == "templateId" && SectionTypeDictionary.ContainsKey(x.GetAttribute("root")))?.GetAttribute("root");
            if (!String.IsNullOrEmpty(templateId) && SectionTypeDictionary.ContainsKey(templateId))
            {
                // Materialized once because it is searched three times, for code, title and text.
                var sectionElements = source.OfType<XmlElement>().ToList();

                // The narrative is rendered by blocking on the async renderer, so the whole
                // conversion runs synchronously before the instance is created.
                Type sectionType = SectionTypeDictionary[templateId];
                // Every registered section type must have a constructor taking code display name,
                // title and rendered narrative, in that order; First throws if title, code or text
                // is missing.
                DocumentSectionBaseModel sectionModel = (DocumentSectionBaseModel)Activator.CreateInstance(
                    sectionType,
                    sectionElements.First(x => x.LocalName == "code").GetAttribute("displayName"),
                    sectionElements.First(x => x.LocalName == "title").InnerText,
                    _partialStringRenderer is null ? String.Empty : _partialStringRenderer.RenderPartialToStringAsync<StrucDocText>("CdaStructuresViews/_StructuredText", sectionElements.First(x => x.LocalName == "text")).GetAwaiter().GetResult());

                // Maps the same element again onto the new instance using its runtime type, so
                // maps registered for that type fill members after construction, e.g. EntriesList
                // when the type is a SectionWithEntriesModel.
                object result = Mapper.Map(source, sectionModel, typeof(XmlElement), sectionModel?.GetType());
                // Yields null rather than throwing if the mapped result is not a section model.
                return result as DocumentSectionBaseModel;
            }
            else return null;
        }
    }
}
