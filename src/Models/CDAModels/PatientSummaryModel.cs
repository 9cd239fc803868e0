/*
 * Root of the mapped patient summary. It gathers authors, organization, legal authenticator,
 * effective time, country code, contact persons, the patient, the title and the body of sections.
 */
using System;
using System.Collections.Generic;
using CDA.Viewer.Models.CDAModels.Identities;
using CDA.Viewer.Models.CDAModels.BaseDataTypes;
using CDA.Viewer.Models.CDAModels.SectionModels;

namespace CDA.Viewer.Models.CDAModels
{
    //represents root model-class 
    public class PatientSummaryModel
    {
        public IList<AuthorModel> Authors { get; set; }
        public OrganizationModel Organization { get; set; }
        public LegalAuthenticatorModel LegalAuthenticator { get; set; }
        /// <summary>
        /// A nullable date inside ValueModel, so the time can be left empty.
        /// </summary>
        public ValueModel<DateTime?> EffectiveTime { get; set; }
        public string CountryCode { get; set; }
        public IList<ContactPersonModel> ContactPersonList { get; set; }
        public PatientModel AssociatedPatient { get; set; }
        /// <summary>
        /// All clinical sections hang off DocumentBody.SectionList.
        /// </summary>
        public ClinicalDocumentBodyModel DocumentBody { get; set; }
        public ValueModel<string> Title { get; set; }

    }
}
