/*
 * Declares an empty public class with no members, state or behavior.
 */
namespace Velranex.Prescription.Views.Components.Prescription.Helpers
{
    public class EesztOperations
    {

    }
}
