/*
 * Gathers a medical record: a filling rate, physical activity, blood and skin type, and one
 * optional list per history category, each built from small entry classes.
 */
using Velranex.Core.Shared.User;

namespace Velranex.Core.Dtos.User.Response;

public class MedicalProfileResponse
{
    public int? FillingRate { get; set; }
    public PhysicalActivity? PhysicalActivity { get; set; }
    public BloodType? BloodType { get; set; }
    public SkinType? SkinType { get; set; }
    /// <summary>
    /// Chronic, childhood and previous disease lists all share DiseaseDiagnosisResponse, so a
    /// change to that class affects all three.
    /// </summary>
    public List<DiseaseDiagnosisResponse>? ChronicDisease { get; set; }
    public List<MedicineResponse>? LongtermMedication { get; set; }
    public List<DrugSensitivityResponse>? DrugSensitivity { get; set; }
    public List<AllergyResponse>? Allergy { get; set; }
    public List<ImplantResponse>? Implant { get; set; }
    public List<PregnancyResponse>? Pregnancy { get; set; }
    public List<DiseaseDiagnosisResponse>? ChilhoodDisease { get; set; }
    public List<VaccinationResponse>? Vaccination { get; set; }
    public List<DiseaseDiagnosisResponse>? PreviousDisease { get; set; }
    public List<ProcedureResponse>? PreviousProcedure { get; set; }
    public List<FamilyAnamnesisResponse>? FamilyAnamnesis { get; set; }
}
