/*
 * Registers two AutoMapper maps from a CDA section XmlElement: the base section model is built
 * entirely by SectionTypeConverter, while SectionWithEntriesModel gets its EntriesList from the
 * element's entry children.
 */
using AutoMapper;
using CDA.Viewer.Models.CDAModels.SectionModels;
using CDA.Viewer.Models.CDAModels.SectionModels.EntriesModels;
using CDA.Viewer.Utils.Interfaces;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Linq;
using System.Xml;

namespace CDA.Viewer.Profiles.DocumentSectionProfiles
{
    public class DocumentSectionMapperProfile : Profile
    {
        public DocumentSectionMapperProfile(IServiceProvider serviceProvider)
        {
            #region CreateMap

            // The converter gets the first registered renderer. With a null service provider it
            // gets null and leaves narratives empty, and First throws if no renderer is
            // registered.
            CreateMap<XmlElement, DocumentSectionBaseModel>().ConvertUsing(new SectionTypeConverter(serviceProvider?.GetServices<IRazorPartialToStringRenderer>().First()));

            // Takes the first child node of each direct entry child, so the entry wrapper element
            // itself is not mapped.
            CreateMap<XmlElement, SectionWithEntriesModel>()
                .ForMember(dest => dest.EntriesList, opt => opt
                    .MapFrom(src => src.OfType<XmlElement>().Where(x => x.LocalName == "entry").Select(x => x.FirstChild)));

            #endregion
        }

        private string MapType(string code, string displayName) => string.IsNullOrEmpty(displayName) ? code : displayName;
    }
}
