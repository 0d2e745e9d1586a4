namespace Vellalor.Activity.Exporting.MelraNia.ServiceReference1
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.FlagsAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="TRequestFieldsType", Namespace="https://CitationGateway.State.WY.US/")]
    public enum TRequestFieldsType : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        All = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Subset = 2,
    }
}
