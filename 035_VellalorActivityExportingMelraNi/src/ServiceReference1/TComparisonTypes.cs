namespace Vellalor.Activity.Exporting.MelraNia.ServiceReference1
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.FlagsAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="TComparisonTypes", Namespace="https://CitationGateway.State.WY.US/")]
    public enum TComparisonTypes : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        None = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        LessThan = 2,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        LessThanEqualTo = 4,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        EqualTo = 8,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        GreaterThanEqualTo = 16,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        GreaterThan = 32,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Like = 64,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        In = 128,
    }
}
