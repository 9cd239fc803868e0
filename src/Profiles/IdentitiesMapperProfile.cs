/*
 * Registers AutoMapper maps that turn clinical document XML elements into author, legal
 * authenticator, identifier, organization, person, contact, guardian and patient models. Each map
 * reads attributes and direct child elements by local name. Nested elements such as
 * representedOrganization or assignedEntity are handed back to AutoMapper, which converts them
 * with the map registered for the destination member's type. Derived maps inherit member settings
 * through IncludeBase and replace FullName where the name sits under a different child, while
 * shared helpers build display names, patient identifiers and one combined address-then-telecom
 * contact list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using AutoMapper;
using CDA.Viewer.Models.CDAModels;
using CDA.Viewer.Models.CDAModels.BaseDataTypes;
using CDA.Viewer.Models.CDAModels.ContactModels;
using CDA.Viewer.Models.CDAModels.Identities;
using CDA.Viewer.Models.Types;

namespace CDA.Viewer.Profiles
{
    /// <summary>
    /// The constructor registers the author and legal authenticator maps itself;
    /// CreateOrganizationMapping and CreatePersonMapping add the rest.
    /// </summary>
    public class IdentitiesMapperProfile : Profile
    {
        public IdentitiesMapperProfile()
        {
            // Children are read with Cast<XmlElement>, so these lookups expect element-only
            // children. The display name comes from whichever of assignedPerson or
            // assignedAuthoringDevice appears first. HealthcareIdentifiers keeps each id's root
            // attribute, which reads as empty when absent. representedOrganization is fetched with
            // First, so the mapping fails without it.
            CreateMap<XmlElement, AuthorModel>()
                .IncludeBase<XmlElement, NullFlavorFieldModel>()
                .ForMember(dest => dest.AuthorContactsList,
                    opt => opt.MapFrom(src => 
                        MergeContacts(src.ChildNodes.Cast<XmlElement>().Where(x => x.LocalName == "addr").ToArray(),
                            src.ChildNodes.Cast<XmlElement>().Where(x => x.LocalName == "telecom").ToArray())))
                .ForMember(dest => dest.DisplayName,
                    opt => opt.MapFrom(src => AssignedAuthorDisplayName(src, 
                        new List<string>()
                        {
                            "assignedPerson",
                            "assignedAuthoringDevice"
                        })))
                .ForMember(dest => dest.HealthcareIdentifiers,
                    opt => opt.MapFrom(src => src.ChildNodes.Cast<XmlElement>().Where(x => x.LocalName == "id").Select(x => x.GetAttribute("root"))))
                .ForMember(dest => dest.RepresentedOrganization, 
                    opt => opt.MapFrom(src => src.ChildNodes.Cast<XmlElement>().First(x => x.LocalName == "representedOrganization")));

            // Each member takes the first matching child and leaves its conversion to the map for
            // that member's type. time, assignedEntity and signatureCode are all required, since
            // First fails when one is missing.
            CreateMap<XmlElement, LegalAuthenticatorModel>()
                .IncludeBase<XmlElement, NullFlavorFieldModel>()
                .ForMember(dest => dest.SigningTime,
                    opt => opt.MapFrom(src => src.ChildNodes.Cast<XmlElement>().First(x => x.LocalName == "time")))
                .ForMember(dest => dest.AssignedPerson,
                    opt => opt.MapFrom(src => src.ChildNodes.Cast<XmlElement>().First(x => x.LocalName == "assignedEntity")))
                .ForMember(dest => dest.Code,
                    opt => opt.MapFrom(src => src.ChildNodes.Cast<XmlElement>().First(x => x.LocalName == "signatureCode")));
            
            CreateOrganizationMapping();
            CreatePersonMapping();
        }

        /// <summary>
        /// Returns true only when the first templateId child has a root equal to the fixed
        /// identifier. With no templateId child, the null-conditional gives null and the comparison
        /// is false.
        /// </summary>
        private bool CheckAuthorTemplateId(XmlNode src)
        {
            var templateId = src.ChildNodes.Cast<XmlNode>()
                .FirstOrDefault(x => x.LocalName == "templateId") as XmlElement;

            return string.Equals("2.16.840.1.113883.3.1937.777.11.10.102", templateId?.GetAttribute("root"));
        }

        /// <summary>
        /// Uses the element itself when elementNames is null, otherwise its first child whose local
        /// name is in the list. First fails if no child matches.
        /// </summary>
        private string AssignedAuthorDisplayName(XmlNode src, IList<string> elementNames = null)
        {
            var assigned = elementNames == null
                ? src
                : src.ChildNodes.Cast<XmlNode>().First(x => elementNames.Contains(x.LocalName));

            // A name child means a person; without one the element is treated as a device
            // described by its model and software names.
            var hasPersonName = assigned.ChildNodes.Cast<XmlNode>().Any(x => x.LocalName == "name");

            if (hasPersonName)
            {
                var personName = assigned.ChildNodes.Cast<XmlNode>()
                    .First(x => x.LocalName == "name");

                // Only element children count, so a name with plain text content is read whole below.
                var nameNodes = personName.ChildNodes.OfType<XmlElement>().ToList();
                
                if (nameNodes.Any())
                {
                    // given and family are required and fail the mapping when missing, while
                    // prefix and suffix are optional; for example, prefix P, given G, family F and
                    // no suffix give "P G F".
                    var nameParts = new[]
                    {
                        nameNodes.FirstOrDefault(x => x.LocalName == "prefix")?.InnerText,
                        nameNodes.First(x => x.LocalName == "given").InnerText,
                        nameNodes.First(x => x.LocalName == "family").InnerText,
                        nameNodes.FirstOrDefault(x => x.LocalName == "suffix")?.InnerText
                    };

                    // Missing optional parts are null and are dropped, so they add no extra
                    // spaces; a part that is present but empty still adds one.
                    return string.Join(" ", nameParts.Where(x => x != null));
                }
                
                // Reached when the name element has no child elements.
                return personName.InnerText;
            }
            
            // A missing child gives null and a missing displayName attribute gives an empty
            // string. Either way the concatenation below still emits the comma: model M1 with no
            // software yields "M1, ".
            var model = assigned.ChildNodes.Cast<XmlElement>().FirstOrDefault(x => x.LocalName == "manufacturerModelName")
                ?.GetAttribute("displayName");
            
            var software = assigned.ChildNodes.Cast<XmlElement>().FirstOrDefault(x => x.LocalName == "softwareName")
                ?.GetAttribute("displayName");

            return model + ", " + software;
        }

        /// <summary>
        /// PersonModel reads the name directly on the element. Each derived map inherits the
        /// contact mapping through IncludeBase but points FullName at a different child.
        /// </summary>
        private void CreatePersonMapping()
        {
            CreateMap<XmlElement, PersonModel>()
                .IncludeBase<XmlElement, NullFlavorFieldModel>()
                .ForMember(dest => dest.ContactList, 
                    opt => opt.MapFrom(src => MergeContacts(
                        src.ChildNodes.Cast<XmlElement>().Where(x => x.LocalName == "addr").ToArray(), 
                        src.ChildNodes.Cast<XmlElement>().Where(x => x.LocalName == "telecom").ToArray())))
                .ForMember(dest => dest.FullName,
                    opt => opt.MapFrom(src => AssignedAuthorDisplayName(src, null)));

            // RelationshipToPatientCode uses FirstOrDefault, so a contact without a code child
            // maps instead of failing.
            CreateMap<XmlElement, ContactPersonModel>()
                .IncludeBase<XmlElement, PersonModel>()
                .ForMember(dest => dest.RelationshipToPatientCode,
                    opt => opt.MapFrom(src => src.ChildNodes.Cast<XmlElement>().FirstOrDefault(x => x.LocalName == "code")))
                .ForMember(dest => dest.FullName,
                    opt => opt.MapFrom(src => AssignedAuthorDisplayName(src, 
                        new List<string>
                        {
                            "associatedPerson",
                            "scopingOrganization"
                        })));
            
            // Chains through ContactPersonModel to PersonModel, so a guardian also gets the code
            // and contact members; only the name source changes, to guardianPerson.
            CreateMap<XmlElement, GuardianPersonModel>()
                .IncludeBase<XmlElement, ContactPersonModel>()
                .ForMember(dest => dest.FullName,
                    opt => opt.MapFrom(src => AssignedAuthorDisplayName(src,
                        new List<string>
                        {
                            "guardianPerson"
                        })));
            // Contacts and identifiers come from the outer element, while name, birth time, gender
            // and guardians come from its patient child. birthTime and administrativeGenderCode
            // are required, and each guardian child is converted by the map for the list's element
            // type.
            CreateMap<XmlElement, PatientModel>()
                .IncludeBase<XmlElement, PersonModel>()
                .ForMember(dest => dest.FullName,
                    opt => opt.MapFrom(src => AssignedAuthorDisplayName(src,
                        new List<string>
                        {
                            "patient"
                        })))
                .ForMember(dest => dest.PatientIdentifiers,
                    opt => opt.MapFrom(src => GetPatientIdentifier(src)))
                .ForMember(dest => dest.BirthDate,
                    opt => 
                        opt.MapFrom(src => 
                            src.ChildNodes.Cast<XmlElement>()
                                .First(x => x.LocalName == "patient").ChildNodes.Cast<XmlElement>()
                                .First(x => x.LocalName == "birthTime")))
                .ForMember(dest => dest.GuardiansList,
                    opt => opt.MapFrom(src => src.ChildNodes.Cast<XmlElement>()
                        .First(x => x.LocalName == "patient").ChildNodes.Cast<XmlElement>()
                        .Where(x => x.LocalName == "guardian")))
                .ForMember(dest => dest.Gender,
                    opt => opt.MapFrom(src => 
                        src.ChildNodes.Cast<XmlElement>()
                        .First(x => x.LocalName == "patient").ChildNodes.Cast<XmlElement>()
                            .First(x => x.LocalName == "administrativeGenderCode")));
        }

        /// <summary>
        /// Reads attributes only after HasAttribute, so an absent extension or nullFlavor stays
        /// null rather than empty.
        /// </summary>
        private IList<ValueModel<string>> GetPatientIdentifier(XmlElement src)
        {
            IEnumerable<XmlElement> ids = src.ChildNodes.Cast<XmlElement>()
                .Where(x => x.LocalName == "id");

            // nullFlavor parses case-insensitively, and an unrecognised value leaves NullFlavor
            // null. For example, an id with an extension and no nullFlavor yields that extension
            // with a null flavor.
            return ids.Select(x => new ValueModel<string>
            {
                Value = x.HasAttribute("extension") ? x.GetAttribute("extension") : null,
                NullFlavor = x.HasAttribute("nullFlavor")
                    ? Enum.TryParse(x.GetAttribute("nullFlavor"), true, out NullFlavorEnum nullFlavor) ? nullFlavor : (NullFlavorEnum?)null
                    : null
            }).ToList();
        }

        private void CreateOrganizationMapping()
        {
            // Absent attributes read as empty strings. IsDisplayable is true only for the exact
            // lower-case text true, so True or 1 give false.
            CreateMap<XmlElement, InstanceIdModel>()
                .IncludeBase<XmlElement, NullFlavorFieldModel>()
                .ForMember(dest => dest.Extension, opt => opt.MapFrom(src => src.GetAttribute("extension")))
                .ForMember(dest => dest.AssigningAuthority, opt => opt.MapFrom(src => src.GetAttribute("assigningAuthorityName")))
                .ForMember(dest => dest.IsDisplayable, opt => opt.MapFrom(src => src.GetAttribute("displayable") == "true"));

            // HealthcareIdentifier and DisplayName take the first id and name children and fail
            // without them. CountryCodeList joins the text of every country child across all addr
            // elements: two addresses with AU and NZ give "AU, NZ", and no addresses give an empty
            // string.
            CreateMap<XmlElement, OrganizationModel>()
                .IncludeBase<XmlElement, NullFlavorFieldModel>()
                .ForMember(dest => dest.ContactsList, 
                    opt => opt.MapFrom(src => MergeContacts(
                        src.ChildNodes.Cast<XmlElement>().Where(x => x.LocalName == "addr").ToArray(), 
                        src.ChildNodes.Cast<XmlElement>().Where(x => x.LocalName == "telecom").ToArray())))
                .ForMember(dest => dest.HealthcareIdentifier,
                    opt => opt.MapFrom(src => src.ChildNodes.Cast<XmlElement>().First(x => x.LocalName == "id")))
                .ForMember(dest => dest.DisplayName,
                    opt => opt.MapFrom(src => src.ChildNodes.Cast<XmlElement>().First(x => x.LocalName == "name")))
                .ForMember(dest => dest.CountryCodeList,
                    opt => opt.MapFrom(src => string.Join(", ", src.ChildNodes.Cast<XmlElement>().Where(x => x.LocalName == "addr")
                        .SelectMany(x => x.ChildNodes.Cast<XmlNode>().Where(y => y.LocalName == "country")).Select(x => x.InnerText))));
        }
        
        /// <summary>
        /// Returns one list with every address first, in document order, followed by every telecom.
        /// Empty arrays give an empty list, never null.
        /// </summary>
        private IList<ContactModel> MergeContacts(XmlElement[] addresses, XmlElement[] telecoms)
        {
            // A missing nullFlavor reads as empty and fails to parse, as does an unknown value, so
            // NullFlavor is null. Each field keeps only its first matching child, so a second
            // streetAddressLine is ignored.
            var addressList = addresses.Select(x => new AddressModel
            {
                NullFlavor = Enum.TryParse(x.GetAttribute("nullFlavor"), true, out NullFlavorEnum addressNullFlavor) ? addressNullFlavor : (NullFlavorEnum?)null,
                City = x.ChildNodes.Cast<XmlNode>().FirstOrDefault(y => y.LocalName == "city")?.InnerText,
                Country = x.ChildNodes.Cast<XmlNode>().FirstOrDefault(y => y.LocalName == "country")?.InnerText,
                AddressLine = x.ChildNodes.Cast<XmlNode>().FirstOrDefault(y => y.LocalName == "streetAddressLine")?.InnerText,
                PostalCode = x.ChildNodes.Cast<XmlNode>().FirstOrDefault(y => y.LocalName == "postalCode")?.InnerText
            }).ToList();

            // Value is the raw value attribute, which is empty when absent.
            var telecomList = telecoms.Select(x => new TelecomModel
            {
                NullFlavor = Enum.TryParse(x.GetAttribute("nullFlavor"), true, out NullFlavorEnum telecomNullFlavor) ? telecomNullFlavor : (NullFlavorEnum?)null,
                Value = x.GetAttribute("value")
            }).ToList();

            var models = new List<ContactModel>();

            if (addressList.Any())
            {
                models.AddRange(addressList);
            }
            
            if (telecomList.Any())
            {
                models.AddRange(telecomList);
            }
            
            return models;
        }
    }
}
