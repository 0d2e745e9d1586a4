namespace Vellalor.Activity.Exporting.MelraNia.ServiceReference1 {
    
    
    
    

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="https://CitationGateway.State.WY.US/")]
    public class InsertCitationsRequestBody {
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public TEntityInfo EntityInfo;
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public TCitationDataset CitationDataset;

        public InsertCitationsRequestBody() {
        }

        public InsertCitationsRequestBody(TEntityInfo EntityInfo, TCitationDataset CitationDataset) {
            this.EntityInfo = EntityInfo;
            this.CitationDataset = CitationDataset;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="https://CitationGateway.State.WY.US/")]
    public class RetrieveCitationsRequestBody {
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public TEntityInfo EntityInfo;
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public TSearchRequest SearchRequest;

        public RetrieveCitationsRequestBody() {
        }

        public RetrieveCitationsRequestBody(TEntityInfo EntityInfo, TSearchRequest SearchRequest) {
            this.EntityInfo = EntityInfo;
            this.SearchRequest = SearchRequest;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="https://CitationGateway.State.WY.US/", ConfigurationName="ServiceReference1.WyCitationGatewayWebServiceSoap")]
    public interface WyCitationGatewayWebServiceSoap {
        
        [System.ServiceModel.OperationContractAttribute(Action="https://CitationGateway.State.WY.US/InsertCitations", ReplyAction="*")]
        Vellalor.Activity.Exporting.MelraNia.ServiceReference1.InsertCitationsResponse InsertCitations(Vellalor.Activity.Exporting.MelraNia.ServiceReference1.InsertCitationsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="https://CitationGateway.State.WY.US/RetrieveCitations", ReplyAction="*")]
        Vellalor.Activity.Exporting.MelraNia.ServiceReference1.RetrieveCitationsResponse RetrieveCitations(Vellalor.Activity.Exporting.MelraNia.ServiceReference1.RetrieveCitationsRequest request);
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="https://CitationGateway.State.WY.US/", ConfigurationName="ServiceReference1.WyCitationGatewayWebServiceSoap_Prod")]
    public interface WyCitationGatewayWebServiceSoap_Prod {
        
        [System.ServiceModel.OperationContractAttribute(Action="https://CitationGateway.State.WY.US/InsertCitations", ReplyAction="*")]
        Vellalor.Activity.Exporting.MelraNia.ServiceReference1.InsertCitationsResponse InsertCitations(Vellalor.Activity.Exporting.MelraNia.ServiceReference1.InsertCitationsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="https://CitationGateway.State.WY.US/RetrieveCitations", ReplyAction="*")]
        Vellalor.Activity.Exporting.MelraNia.ServiceReference1.RetrieveCitationsResponse RetrieveCitations(Vellalor.Activity.Exporting.MelraNia.ServiceReference1.RetrieveCitationsRequest request);
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class WyCitationGatewayWebServiceSoapClient : System.ServiceModel.ClientBase<WyCitationGatewayWebServiceSoap>, WyCitationGatewayWebServiceSoap {
        
        public WyCitationGatewayWebServiceSoapClient() {
        }
        
        public WyCitationGatewayWebServiceSoapClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public WyCitationGatewayWebServiceSoapClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public WyCitationGatewayWebServiceSoapClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public WyCitationGatewayWebServiceSoapClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        Vellalor.Activity.Exporting.MelraNia.ServiceReference1.InsertCitationsResponse Vellalor.Activity.Exporting.MelraNia.ServiceReference1.WyCitationGatewayWebServiceSoap.InsertCitations(Vellalor.Activity.Exporting.MelraNia.ServiceReference1.InsertCitationsRequest request) {
            return base.Channel.InsertCitations(request);
        }
        
        public Vellalor.Activity.Exporting.MelraNia.ServiceReference1.TResponse InsertCitations(Vellalor.Activity.Exporting.MelraNia.ServiceReference1.TEntityInfo EntityInfo, Vellalor.Activity.Exporting.MelraNia.ServiceReference1.TCitationDataset CitationDataset) {
            Vellalor.Activity.Exporting.MelraNia.ServiceReference1.InsertCitationsRequest inValue = new Vellalor.Activity.Exporting.MelraNia.ServiceReference1.InsertCitationsRequest();
            inValue.Body = new Vellalor.Activity.Exporting.MelraNia.ServiceReference1.InsertCitationsRequestBody();
            inValue.Body.EntityInfo = EntityInfo;
            inValue.Body.CitationDataset = CitationDataset;
            Vellalor.Activity.Exporting.MelraNia.ServiceReference1.InsertCitationsResponse retVal = ((Vellalor.Activity.Exporting.MelraNia.ServiceReference1.WyCitationGatewayWebServiceSoap)(this)).InsertCitations(inValue);
            return retVal.Body.InsertCitationsResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        Vellalor.Activity.Exporting.MelraNia.ServiceReference1.RetrieveCitationsResponse Vellalor.Activity.Exporting.MelraNia.ServiceReference1.WyCitationGatewayWebServiceSoap.RetrieveCitations(Vellalor.Activity.Exporting.MelraNia.ServiceReference1.RetrieveCitationsRequest request) {
            return base.Channel.RetrieveCitations(request);
        }
        
        public Vellalor.Activity.Exporting.MelraNia.ServiceReference1.TResponse RetrieveCitations(Vellalor.Activity.Exporting.MelraNia.ServiceReference1.TEntityInfo EntityInfo, Vellalor.Activity.Exporting.MelraNia.ServiceReference1.TSearchRequest SearchRequest) {
            Vellalor.Activity.Exporting.MelraNia.ServiceReference1.RetrieveCitationsRequest inValue = new Vellalor.Activity.Exporting.MelraNia.ServiceReference1.RetrieveCitationsRequest();
            inValue.Body = new Vellalor.Activity.Exporting.MelraNia.ServiceReference1.RetrieveCitationsRequestBody();
            inValue.Body.EntityInfo = EntityInfo;
            inValue.Body.SearchRequest = SearchRequest;
            Vellalor.Activity.Exporting.MelraNia.ServiceReference1.RetrieveCitationsResponse retVal = ((Vellalor.Activity.Exporting.MelraNia.ServiceReference1.WyCitationGatewayWebServiceSoap)(this)).RetrieveCitations(inValue);
            return retVal.Body.RetrieveCitationsResult;
        }
    }
}
