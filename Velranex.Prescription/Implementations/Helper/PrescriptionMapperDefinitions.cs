using AutoMapper;
using Velranex.Prescription.Models.Mdp;

namespace Velranex.Prescription.Implementations.Helper
{
    /// <summary>
    /// Maps of the Prescription module: a prescribed product becomes the dispensed product that
    /// fulfils it (the prescribed legal title becomes the dispense title; the dispensed product
    /// keeps its own EntryId and gets its own copy of the amount); the financing data starts from
    /// the prescription's doctor and patient, and the dispense's patient (who received the
    /// devices) replaces the patient where the dispense names one.
    /// </summary>
    public class PrescriptionMapperDefinitions : Profile
    {
        public PrescriptionMapperDefinitions()
        {
            CreateMap<ProductAmount, ProductAmount>();

            CreateMap<PrescriptionProduct, DispenseProduct>()
                .ForMember(x => x.EntryId, o => o.Ignore())
                .ForMember(x => x.PrescriptionProductEntryId, o => o.MapFrom(x => x.EntryId))
                .ForMember(x => x.DispenseTitle, o => o.MapFrom(x => x.PrescriptionTitle));

            CreateMap<PrescriptionData, FinanceData>()
                .ForMember(x => x.DoctorStampNumber, o => o.MapFrom(x => x.Doctor.StampNumber))
                .ForMember(x => x.DoctorPraxisOrganizationCode, o => o.MapFrom(x => x.Doctor.OrganizationNeakId))
                .ForMember(x => x.PatientSsn, o => o.MapFrom(x => x.Patient.PatientIdentifierValue))
                .ForMember(x => x.PatientBirthDate, o => o.MapFrom(x => x.Patient == null ? (DateTime?)null : x.Patient.BirthDate))
                .ForMember(x => x.PatientDocumentCode, o => o.Ignore())
                .ForMember(x => x.PatientCitizenshipCode, o => o.Ignore());

            CreateMap<DispenseData, FinanceData>()
                .ForMember(x => x.PatientSsn, o => { o.PreCondition(x => x.Patient != null); o.MapFrom(x => x.Patient.PatientIdentifierValue); })
                .ForMember(x => x.PatientBirthDate, o => { o.PreCondition(x => x.Patient != null); o.MapFrom(x => (DateTime?)x.Patient.BirthDate); });
        }
    }
}
