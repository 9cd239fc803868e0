/*
 * Registers with AutoMapper how the XML elements of CDA section entries become entry models.
 * Section, concern and observation entries go through custom converters; the rest are member maps
 * that find child elements by local name, ignoring namespace. Child, CodedName and ParseStatusCode
 * are shared helpers for these maps, and Child returns null rather than throwing when an element
 * is missing. Elements picked for a member are mapped in turn by whatever map the mapper holds for
 * the member's type. Medication entries reuse the substance administration map and split
 * effectiveTime elements by xsi:type into a period and a dosing frequency.
 */
using AutoMapper;
using CDA.Viewer.Models.CDAModels;
using CDA.Viewer.Models.CDAModels.BaseDataTypes;
using CDA.Viewer.Models.CDAModels.SectionModels.EntriesModels;
using CDA.Viewer.Models.Types;
using CDA.Viewer.Models.Types.Frequency;
using System;
using System.Linq;
using System.Xml;

namespace CDA.Viewer.Profiles.DocumentSectionProfiles
{
    public class SectionEntriesMapperProfile : Profile {
		public SectionEntriesMapperProfile() {

            // Each converter is created once here, so one instance and its lookup tables serve
            // every mapping of that type.
            CreateMap<XmlElement, SectionEntryBaseModel>().ConvertUsing(new SectionEntryConverter());


            CreateMap<XmlElement, ConcernEntryModel>().ConvertUsing(new ConcernEntryConverter());

            CreateMap<XmlElement, ObservationEntryModel>().ConvertUsing(new ObservationEntryConverter());

            // The entry must have an effectiveTime child, since First throws without one; each
            // component's first child node is mapped as a related entry.
            CreateMap<XmlElement, VitalSignsEntryModel>()
                .ForMember(dest => dest.EffectiveTime, opt =>
                opt.MapFrom(src => src.ChildNodes.OfType<XmlElement>().First(x => x.LocalName == "effectiveTime")))
                .ForMember(dest => dest.RelatedEntries, opt => opt.MapFrom(
                    src => src.ChildNodes.OfType<XmlElement>().Where(x => x.LocalName == "component").Select(x => x.FirstChild)));

            // Because Child and CodedName pass null through, a missing code or approachSiteCode
            // gives a null member rather than an error.
            CreateMap<XmlElement, ProcedureEntryModel>()
                .ForMember(dest => dest.ProcedureName, opt => opt.MapFrom(src => CodedName(Child(src, "code"))))
                .ForMember(dest => dest.Approach, opt => opt.MapFrom(src => CodedName(Child(src, "approachSiteCode"))))
                .ForMember(dest => dest.EffectiveTime, opt => opt.MapFrom(src => Child(src, "effectiveTime")))
                .ForMember(dest => dest.Status, opt => opt.MapFrom(src => ParseStatusCode(src)));

            // Each participant supplies one device, named by its playing device's code.
            CreateMap<XmlElement, SupplyEntryModel>()
                .ForMember(dest => dest.EffectiveTime, opt => opt.MapFrom(src => Child(src, "effectiveTime")))
                .ForMember(dest => dest.Devices, opt => opt.MapFrom(src => src.ChildNodes.OfType<XmlElement>()
                    .Where(x => x.LocalName == "participant")
                    .Select(x => CodedName(Child(Child(Child(x, "participantRole"), "playingDevice"), "code")))));

            CreateSubstanceMapping();
                    
            CreateConcernMapping();
        }

        /// <summary>
        /// No member options are given, so these maps rely on AutoMapper's own name matching.
        /// </summary>
        private void CreateConcernMapping() {
            CreateMap<XmlElement, AllergyConcernEntryModel>();
            CreateMap<XmlElement, ProblemConcernEntryModel>();

        }

        private void CreateSubstanceMapping() {
            // NullFlavor is ignored here, and only an effectiveTime carrying a value attribute is
            // taken as the time. EntryId needs an id child and PrescribedConsumable needs a
            // consumable child, since both use First. The consumable's first child node becomes
            // the product.
            CreateMap<XmlElement, SubstanceAdministrationModel>()
                .ForMember(dest => dest.NullFlavor, opt => opt.Ignore())
                .ForMember(dest => dest.DoseQuantity, opt => opt.MapFrom(
                    src => src.ChildNodes.OfType<XmlElement>().FirstOrDefault(x => x.LocalName == "doseQuantity")))
                .ForMember(dest => dest.EffectiveTime, opt => opt.MapFrom(
                    src => src.ChildNodes.OfType<XmlElement>().FirstOrDefault(x => x.LocalName == "effectiveTime" && x.HasAttribute("value"))))
                .ForMember(dest => dest.EntryId, opt => opt.MapFrom(
                    src => src.ChildNodes.OfType<XmlElement>().First(x => x.LocalName == "id").GetAttribute("root")))
                .ForMember(dest => dest.PrescribedConsumable, opt => opt.MapFrom(
                    src => src.ChildNodes.OfType<XmlElement>().First(x => x.LocalName == "consumable").FirstChild))
                .ForMember(dest => dest.StatusCode, opt => opt.MapFrom(src => ParseStatusCode(src)))
                .ForMember(dest => dest.ApplicationOfSubstance, opt => opt.MapFrom(
                    src => src.ChildNodes.OfType<XmlElement>().FirstOrDefault(x => x.LocalName == "routeCode")
                        .GetAttribute("displayName")));

            // IncludeBase brings in every substance administration member, then EffectiveTime is
            // replaced. The IVL_TS effectiveTime becomes the period, and the first TS, PIVL_TS,
            // EIVL_TS or SXPR_TS one becomes the dosing frequency. For example, children typed
            // IVL_TS then PIVL_TS fill EffectiveTime and DosingFrequency in turn. GetAttribute
            // matches the qualified name, so the prefix must be written exactly "xsi".
            CreateMap<XmlElement, MedicationEntryModel>()
                .IncludeBase<XmlElement, SubstanceAdministrationModel>()
                .ForMember(dest => dest.EffectiveTime, opt => opt.MapFrom(
                    src => src.ChildNodes.OfType<XmlElement>().FirstOrDefault(
                        x => x.LocalName == "effectiveTime" && x.GetAttribute("xsi:type") == "IVL_TS")))
                .ForMember(dest => dest.DosingFrequency, opt => opt.MapFrom(
                    src => src.ChildNodes.OfType<XmlElement>().FirstOrDefault(
                        x => x.LocalName == "effectiveTime" &&
                        (x.GetAttribute("xsi:type") == "TS" ||
                         x.GetAttribute("xsi:type") == "PIVL_TS" ||
                         x.GetAttribute("xsi:type") == "EIVL_TS" ||
                         x.GetAttribute("xsi:type") == "SXPR_TS"))));

            // The product is read from its manufactured material and the maker's organisation;
            // the material's parts may come in the pharmacy namespace, so only local names count.
            CreateMap<XmlElement, ProductModel>()
                .IncludeBase<XmlElement, NullFlavorFieldModel>()
                .ForMember(dest => dest.DisplayName, opt => opt.MapFrom(
                    src => Child(Child(src, "manufacturedMaterial"), "name").InnerText))
                .ForMember(dest => dest.Description, opt => opt.MapFrom(
                    src => Child(Child(src, "manufacturedMaterial"), "desc").InnerText))
                .ForMember(dest => dest.Ingredients, opt => opt.MapFrom(
                    src => Child(src, "manufacturedMaterial").ChildNodes.OfType<XmlElement>().Where(x => x.LocalName == "ingredient")))
                .ForMember(dest => dest.ManufacturingCompany, opt => opt.MapFrom(
                    src => Child(Child(src, "manufacturerOrganization"), "name")));

            // An ingredient holds its quantity (numerator per denominator) and the substance
            // itself, an ingredient element again.
            CreateMap<XmlElement, IngredientModel>()
                .ForMember(dest => dest.DisplayName, opt => opt.MapFrom(
                    src => Child(Child(src, "ingredient"), "name").InnerText))
                .ForMember(dest => dest.PerUnitQuantity, opt => opt.MapFrom(
                    src => Child(Child(src, "quantity"), "numerator")))
                .ForMember(dest => dest.PackageSize, opt => opt.MapFrom(
                    src => Child(Child(src, "quantity"), "denominator")));
        }

        /// <summary>
        /// A coded element's name is its displayName; a null flavor on the code takes its place.
        /// </summary>
        private static ValueModel<string> CodedName(XmlElement code) => code == null ? null : new ValueModel<string>
        {
            NullFlavor = CDAValueTypesMapperProfile.ParseNullFlavor(code),
            Value = code.GetAttribute("displayName")
        };

        /// <summary>
        /// Looks only at direct children and takes the first match. A null src gives null, so a
        /// chain such as Child(Child(Child(x, ...))) yields null at the first missing level.
        /// </summary>
        private static XmlElement Child(XmlElement src, string localName)
            => src?.ChildNodes.OfType<XmlElement>().FirstOrDefault(x => x.LocalName == localName);

        /// <summary>
        /// Used by both the procedure and substance maps; the code is matched to enum names
        /// ignoring case.
        /// </summary>
        private StatusCodeEnum? ParseStatusCode(XmlElement src) {

            // A missing statusCode or an unknown code gives null.
            Boolean success = Enum.TryParse(src.ChildNodes.OfType<XmlElement>()
                .FirstOrDefault(x => x.LocalName == "statusCode")?.GetAttribute("code"),
                ignoreCase: true,
                out StatusCodeEnum statusCode);

            return success ? statusCode : default(StatusCodeEnum?);
        }

    }
}
