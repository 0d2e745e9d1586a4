namespace Vellalor.Activity.Exporting.MelraNia.ServiceReference1
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.FlagsAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="TSearchTypes", Namespace="https://CitationGateway.State.WY.US/")]
    public enum TSearchTypes : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        None = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        FreeForm = 2,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        EntryDate = 4,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        DriversLicenseNumber = 8,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        DefendantName = 16,
    }
}
