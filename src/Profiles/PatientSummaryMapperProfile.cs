/*
 * Turns the root node of a patient summary clinical document into a PatientSummaryModel. Each
 * model member is filled by picking a named child element of the root, which AutoMapper then maps
 * into that member's own type. Every member has the same precondition, so a root whose first
 * templateId carries a different root attribute leaves them all unmapped. The body goes through
 * two maps in turn: the root's first component gives the body node, and that node's component
 * children give the sections.
 */
using AutoMapper;
using CDA.Viewer.Models.CDAModels;
using CDA.Viewer.Models.CDAModels.BaseDataTypes;
using CDA.Viewer.Models.CDAModels.Identities;
using CDA.Viewer.Models.CDAModels.SectionModels;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace CDA.Viewer.Profiles
{
    /// <summary>
    /// AutoMapper mapping profile to map an XmlNode to a PatientSummary Clinical Document Architecture.
    /// </summary>
    public class PatientSummaryMapperProfile : Profile
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PatientSummaryMapperProfile"/> class.
        /// </summary>
        public PatientSummaryMapperProfile()
        {
            // Enumerating an XmlNode walks its direct children, so each child element named
            // component hands its first child on as a section; a body with three component
            // children gives SectionList three nodes. FirstChild is taken as is, so a whitespace
            // or comment node placed ahead of the section element is what gets mapped.
            CreateMap<XmlNode, ClinicalDocumentBodyModel>()
                .ForMember(dest => dest.SectionList,
                opt => opt.MapFrom(src => src
                    .OfType<XmlElement>()
                    .Where(x => x.LocalName == "component")
                    .Select(x => x.FirstChild)
                ));


            CreateMap<XmlNode, PatientSummaryModel>()
                .ForMember(
                dest => dest.CountryCode,
                ConfigureCountryCode)

                .ForMember(dest => dest.Title,
                ConfigureTitle)
                .ForMember(
                dest => dest.Authors,
                ConfigureAuthors)
                .ForMember(
                dest => dest.LegalAuthenticator,
                ConfigureLegalAuthenticator)
                .ForMember(
                dest => dest.Organization,
                ConfigureOrganization)
                .ForMember(
                dest => dest.EffectiveTime,
                ConfigureEffectiveTime)
                .ForMember(
                dest => dest.ContactPersonList,
                ConfigureContactPersons)

                .ForMember(
                dest => dest.AssociatedPatient,
                ConfigureAssociatedPatient)

                .ForMember(
                dest => dest.DocumentBody,
                ConfigureDocumentBody)
            ;
        }

        /// <summary>
        /// The first author alone decides for the whole list. If it has no nullFlavor attribute,
        /// every author is replaced by its assignedAuthor child element; otherwise the author
        /// elements are returned unchanged. An empty sequence makes First throw.
        /// </summary>
        private IEnumerable<XmlNode> GetAuthorElement(IEnumerable<XmlNode> src)
        {
            return (src.First() as XmlElement).HasAttribute("nullFlavor") == false
                ? src.Select(x => x.Cast<XmlElement>().First(c => c.LocalName == "assignedAuthor"))
                : src;
        }

        /// <summary>
        /// Only the first templateId child is compared, so a document whose matching templateId
        /// comes second fails. With no templateId at all, the null-conditional yields null and the
        /// check returns false.
        /// </summary>
        private bool CheckPatientSummaryTemplateId(XmlNode src)
        {
            return "1.3.6.1.4.1.12559.11.10.1.3.1.1.3" ==
                (src.ChildNodes.Cast<XmlNode>()
                    .FirstOrDefault(x => x.LocalName == "templateId") as XmlElement)
                    ?.GetAttribute("root");
        }

        private void ConfigureCountryCode(
            IMemberConfigurationExpression<XmlNode, PatientSummaryModel, string> opt)
        {
            opt.PreCondition(CheckPatientSummaryTemplateId);
            // A realmCode without a code attribute yields an empty string, because GetAttribute
            // returns empty for a missing attribute.
            opt.MapFrom(src => (src.ChildNodes.Cast<XmlNode>()
                    .FirstOrDefault(x => x.LocalName == "realmCode") as XmlElement)
                    .GetAttribute("code"));
        }

        private void ConfigureTitle(
            IMemberConfigurationExpression<XmlNode, PatientSummaryModel, ValueModel<string>> opt)
        {
            opt.PreCondition(CheckPatientSummaryTemplateId);
            opt.MapFrom(src => src.ChildNodes.Cast<XmlNode>().FirstOrDefault(x => x.LocalName == "title"));
        }

        private void ConfigureAuthors(
            IMemberConfigurationExpression<XmlNode, PatientSummaryModel, IList<AuthorModel>> opt)
        {
            opt.PreCondition(CheckPatientSummaryTemplateId);
            //Map from the xml node into the Author ClassObject.
            opt.MapFrom(src => GetAuthorElement(src.ChildNodes.Cast<XmlNode>()
                .Where(x => x.LocalName == "author")));
        }

        private void ConfigureLegalAuthenticator(
            IMemberConfigurationExpression<XmlNode, PatientSummaryModel, LegalAuthenticatorModel> opt)
        {
            opt.PreCondition(CheckPatientSummaryTemplateId);
            // A document without legalAuthenticator leaves it unset.
            opt.MapFrom(src => src.ChildNodes.Cast<XmlNode>()
                .FirstOrDefault(x => x.LocalName == "legalAuthenticator"));
        }

        private void ConfigureOrganization(
            IMemberConfigurationExpression<XmlNode, PatientSummaryModel, OrganizationModel> opt)
        {
            opt.PreCondition(CheckPatientSummaryTemplateId);
            // Takes the first child of the custodian's first child, so both must be elements
            // rather than whitespace or comment nodes. A document without custodian makes First
            // throw.
            opt.MapFrom(src => src.ChildNodes.Cast<XmlNode>()
                .First(x => x.LocalName == "custodian")
                .FirstChild.FirstChild);
        }

        private void ConfigureEffectiveTime(
            IMemberConfigurationExpression<XmlNode, PatientSummaryModel, ValueModel<System.DateTime?>> opt)
        {
            opt.PreCondition(CheckPatientSummaryTemplateId);
            opt.MapFrom(src => src.ChildNodes.Cast<XmlNode>().FirstOrDefault(x => x.LocalName == "effectiveTime") as XmlElement);
        }

        private void ConfigureContactPersons(
            IMemberConfigurationExpression<XmlNode, PatientSummaryModel, IList<ContactPersonModel>> opt)
        {
            // PreCondition runs before the source is resolved and Condition runs after it, so the
            // participant check below is reached only for documents that pass the template check.
            opt.PreCondition(CheckPatientSummaryTemplateId);

            // A second condition on the same member; the contact list is mapped only if every
            // participant carries this template id. A participant without any templateId fails
            // it, and no participants at all passes.
            opt.Condition(src => src.ChildNodes.Cast<XmlNode>()
                .Where(x => x.LocalName == "participant")
                .All(x => x.Cast<XmlElement>().FirstOrDefault(c => c.LocalName == "templateId")?.GetAttribute("root") == "1.3.6.1.4.1.19376.1.5.3.1.2.4"));


            // Each participant contributes its first associatedEntity child element, and the list
            // keeps the participants' document order.
            opt.MapFrom(src => src.ChildNodes.Cast<XmlNode>()
                .Where(x => x.LocalName == "participant").Select(x => x.Cast<XmlElement>().First(c => c.LocalName == "associatedEntity")));

        }

        private void ConfigureAssociatedPatient(
            IMemberConfigurationExpression<XmlNode, PatientSummaryModel, PatientModel> opt)
        {
            opt.PreCondition(CheckPatientSummaryTemplateId);
            // OfType skips text and comment nodes among recordTarget's children, so indentation
            // before patientRole does no harm. A missing recordTarget or patientRole makes First
            // throw.
            opt.MapFrom(src => src.ChildNodes.Cast<XmlNode>()
                .First(x => x.LocalName == "recordTarget")
                .ChildNodes.OfType<XmlElement>()
                .First(x => x.LocalName == "patientRole"));
        }

        private void ConfigureDocumentBody(
            IMemberConfigurationExpression<XmlNode, PatientSummaryModel, ClinicalDocumentBodyModel> opt)
        {
            opt.PreCondition(CheckPatientSummaryTemplateId);
            // Only the root's first component child is used. Its first child becomes the node that
            // the ClinicalDocumentBodyModel map splits into sections.
            opt.MapFrom(src => src.OfType<XmlElement>()
                .First(x => x.LocalName == "component")
                .FirstChild);
        }
    }
}
