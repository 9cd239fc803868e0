/*
 * Registers default AutoMapper maps from an XML element to the care-plan and functional-status
 * section models.
 */
using AutoMapper;
using CDA.Viewer.Models.CDAModels.SectionModels;
using System.Xml;

namespace CDA.Viewer.Profiles.DocumentSectionProfiles
{
    public class TextSectionsMapperProfiles : Profile
    {
        public TextSectionsMapperProfiles()
        {
            CreateMap<XmlElement, CarePlanSectionModel>();
            CreateMap<XmlElement, FunctionalStatusSectionModel>();
        }
    }
}
