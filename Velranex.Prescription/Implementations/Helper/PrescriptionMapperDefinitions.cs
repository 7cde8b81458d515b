using AutoMapper;
using Velranex.Prescription.Models.Mdp;

namespace Velranex.Prescription.Implementations.Helper
{
    /// <summary>
    /// Maps of the Prescription module: a prescribed product becomes the dispensed product that
    /// fulfils it (the prescribed legal title becomes the dispense title; the dispensed product
    /// keeps its own EntryId and gets its own copy of the amount).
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
        }
    }
}
