namespace Vellalor.Activity.Exporting.ShowMe_1_1.Proxy {
    using Microsoft.Web.Services3;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.3752.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="FilingServiceSoap11Binding", Namespace="http://mocdex.exchanges.courts.mo.gov/1.0")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MoExchangeRequestType))]
    internal class MoCDExV1 : WebServicesClientProtocol {
        
        private System.Threading.SendOrPostCallback fileCriminalCaseOperationCompleted;
        
        private System.Threading.SendOrPostCallback fileTrafficCaseOperationCompleted;

        private System.Threading.SendOrPostCallback fileIncidentArrestOperationCompleted;
        
        private System.Threading.SendOrPostCallback fileSubsequentFilingOperationCompleted;

        private System.Threading.SendOrPostCallback withdrawCriminalFilingOperationCompleted;

        private System.Threading.SendOrPostCallback withdrawTrafficFilingOperationCompleted;

        private System.Threading.SendOrPostCallback submitFilingValidationErrorsOperationCompleted;

        private System.Threading.SendOrPostCallback isAvailableOperationCompleted;

        private System.Threading.SendOrPostCallback getCourtResponseOperationCompleted;
        private bool useDefaultCredentialsSetExplicitly;
            
        public MoCDExV1() {
            this.Url = Vellalor.Activity.Exporting.ShowMe_1_1.Properties.Settings.Default.MoCDEx_Proxy_MoCDExV1;
            if ((this.IsLocalFileSystemWebService(this.Url) == true)) {
                this.UseDefaultCredentials = true;
                this.useDefaultCredentialsSetExplicitly = false;
            }
            else {
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        new public string Url {
            get {
                return base.Url;
            }
            set {
                if ((((this.IsLocalFileSystemWebService(base.Url) == true) 
                            && (this.useDefaultCredentialsSetExplicitly == false)) 
                            && (this.IsLocalFileSystemWebService(value) == false))) {
                    base.UseDefaultCredentials = false;
                }
                base.Url = value;
            }
        }
        
        new public bool UseDefaultCredentials {
            get {
                return base.UseDefaultCredentials;
            }
            set {
                base.UseDefaultCredentials = value;
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }

        public event fileCriminalCaseCompletedEventHandler fileCriminalCaseCompleted;
        
        public event fileTrafficCaseCompletedEventHandler fileTrafficCaseCompleted;
        
        public event fileIncidentArrestCompletedEventHandler fileIncidentArrestCompleted;

        public event fileSubsequentFilingCompletedEventHandler fileSubsequentFilingCompleted;

        public event withdrawCriminalFilingCompletedEventHandler withdrawCriminalFilingCompleted;

        public event withdrawTrafficFilingCompletedEventHandler withdrawTrafficFilingCompleted;

        public event submitFilingValidationErrorsCompletedEventHandler submitFilingValidationErrorsCompleted;

        public event isAvailableCompletedEventHandler isAvailableCompleted;

        public event getCourtResponseCompletedEventHandler getCourtResponseCompleted;

        [return: System.Xml.Serialization.XmlElementAttribute("MoExchangeResponse", Namespace="http://www.courts.mo.gov/exchanges/ExchangeDocument/1.0")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("urn:fileCriminalCase", RequestNamespace="http://mocdex.exchanges.courts.mo.gov/1.0", ResponseNamespace="http://mocdex.exchanges.courts.mo.gov/1.0", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public MoExchangeResponsePayloadType fileCriminalCase([System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.courts.mo.gov/exchanges/ExchangeDocument/1.0")] MoExchangeRequestPayloadType MoExchangeRequest) {
            object[] results = this.Invoke("fileCriminalCase", new object[] {
                        MoExchangeRequest});
            return ((MoExchangeResponsePayloadType)(results[0]));
        }
        
        public void fileCriminalCaseAsync(MoExchangeRequestPayloadType MoExchangeRequest) {
            this.fileCriminalCaseAsync(MoExchangeRequest, null);
        }
        
        public void fileCriminalCaseAsync(MoExchangeRequestPayloadType MoExchangeRequest, object userState) {
            if ((this.fileCriminalCaseOperationCompleted == null)) {
                this.fileCriminalCaseOperationCompleted = new System.Threading.SendOrPostCallback(this.OnfileCriminalCaseOperationCompleted);
            }
            this.InvokeAsync("fileCriminalCase", new object[] {
                        MoExchangeRequest}, this.fileCriminalCaseOperationCompleted, userState);
        }
        
        private void OnfileCriminalCaseOperationCompleted(object arg) {
            if ((this.fileCriminalCaseCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.fileCriminalCaseCompleted(this, new fileCriminalCaseCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [return: System.Xml.Serialization.XmlElementAttribute("MoExchangeResponse", Namespace="http://www.courts.mo.gov/exchanges/ExchangeDocument/1.0")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("urn:fileTrafficCase", RequestNamespace="http://mocdex.exchanges.courts.mo.gov/1.0", ResponseNamespace="http://mocdex.exchanges.courts.mo.gov/1.0", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public MoExchangeResponsePayloadType fileTrafficCase([System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.courts.mo.gov/exchanges/ExchangeDocument/1.0")] MoExchangeRequestPayloadType MoExchangeRequest) {
            object[] results = this.Invoke("fileTrafficCase", new object[] {
                        MoExchangeRequest});
            return ((MoExchangeResponsePayloadType)(results[0]));
        }
        
        public void fileTrafficCaseAsync(MoExchangeRequestPayloadType MoExchangeRequest) {
            this.fileTrafficCaseAsync(MoExchangeRequest, null);
        }
        
        public void fileTrafficCaseAsync(MoExchangeRequestPayloadType MoExchangeRequest, object userState) {
            if ((this.fileTrafficCaseOperationCompleted == null)) {
                this.fileTrafficCaseOperationCompleted = new System.Threading.SendOrPostCallback(this.OnfileTrafficCaseOperationCompleted);
            }
            this.InvokeAsync("fileTrafficCase", new object[] {
                        MoExchangeRequest}, this.fileTrafficCaseOperationCompleted, userState);
        }
        
        private void OnfileTrafficCaseOperationCompleted(object arg) {
            if ((this.fileTrafficCaseCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.fileTrafficCaseCompleted(this, new fileTrafficCaseCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [return: System.Xml.Serialization.XmlElementAttribute("MoExchangeResponse", Namespace="http://www.courts.mo.gov/exchanges/ExchangeDocument/1.0")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("urn:fileIncidentArrest", RequestNamespace="http://mocdex.exchanges.courts.mo.gov/1.0", ResponseNamespace="http://mocdex.exchanges.courts.mo.gov/1.0", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public MoExchangeResponsePayloadType fileIncidentArrest([System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.courts.mo.gov/exchanges/ExchangeDocument/1.0")] MoExchangeRequestPayloadType MoExchangeRequest) {
            object[] results = this.Invoke("fileIncidentArrest", new object[] {
                        MoExchangeRequest});
            return ((MoExchangeResponsePayloadType)(results[0]));
        }
        
        public void fileIncidentArrestAsync(MoExchangeRequestPayloadType MoExchangeRequest) {
            this.fileIncidentArrestAsync(MoExchangeRequest, null);
        }
        
        public void fileIncidentArrestAsync(MoExchangeRequestPayloadType MoExchangeRequest, object userState) {
            if ((this.fileIncidentArrestOperationCompleted == null)) {
                this.fileIncidentArrestOperationCompleted = new System.Threading.SendOrPostCallback(this.OnfileIncidentArrestOperationCompleted);
            }
            this.InvokeAsync("fileIncidentArrest", new object[] {
                        MoExchangeRequest}, this.fileIncidentArrestOperationCompleted, userState);
        }
        
        private void OnfileIncidentArrestOperationCompleted(object arg) {
            if ((this.fileIncidentArrestCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.fileIncidentArrestCompleted(this, new fileIncidentArrestCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [return: System.Xml.Serialization.XmlElementAttribute("MoExchangeResponse", Namespace="http://www.courts.mo.gov/exchanges/ExchangeDocument/1.0")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("urn:fileSubsequentFiling", RequestNamespace="http://mocdex.exchanges.courts.mo.gov/1.0", ResponseNamespace="http://mocdex.exchanges.courts.mo.gov/1.0", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public MoExchangeResponsePayloadType fileSubsequentFiling([System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.courts.mo.gov/exchanges/ExchangeDocument/1.0")] MoExchangeRequestPayloadType MoExchangeRequest) {
            object[] results = this.Invoke("fileSubsequentFiling", new object[] {
                        MoExchangeRequest});
            return ((MoExchangeResponsePayloadType)(results[0]));
        }
        
        public void fileSubsequentFilingAsync(MoExchangeRequestPayloadType MoExchangeRequest) {
            this.fileSubsequentFilingAsync(MoExchangeRequest, null);
        }
        
        public void fileSubsequentFilingAsync(MoExchangeRequestPayloadType MoExchangeRequest, object userState) {
            if ((this.fileSubsequentFilingOperationCompleted == null)) {
                this.fileSubsequentFilingOperationCompleted = new System.Threading.SendOrPostCallback(this.OnfileSubsequentFilingOperationCompleted);
            }
            this.InvokeAsync("fileSubsequentFiling", new object[] {
                        MoExchangeRequest}, this.fileSubsequentFilingOperationCompleted, userState);
        }
        
        private void OnfileSubsequentFilingOperationCompleted(object arg) {
            if ((this.fileSubsequentFilingCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.fileSubsequentFilingCompleted(this, new fileSubsequentFilingCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [return: System.Xml.Serialization.XmlElementAttribute("MoExchangeResponse", Namespace="http://www.courts.mo.gov/exchanges/ExchangeDocument/1.0")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("urn:withdrawCriminalFiling", RequestNamespace="http://mocdex.exchanges.courts.mo.gov/1.0", ResponseNamespace="http://mocdex.exchanges.courts.mo.gov/1.0", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public MoExchangeResponsePayloadType withdrawCriminalFiling([System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.courts.mo.gov/exchanges/ExchangeDocument/1.0")] MoExchangeRequestPayloadType MoExchangeRequest) {
            object[] results = this.Invoke("withdrawCriminalFiling", new object[] {
                        MoExchangeRequest});
            return ((MoExchangeResponsePayloadType)(results[0]));
        }
        
        public void withdrawCriminalFilingAsync(MoExchangeRequestPayloadType MoExchangeRequest) {
            this.withdrawCriminalFilingAsync(MoExchangeRequest, null);
        }
        
        public void withdrawCriminalFilingAsync(MoExchangeRequestPayloadType MoExchangeRequest, object userState) {
            if ((this.withdrawCriminalFilingOperationCompleted == null)) {
                this.withdrawCriminalFilingOperationCompleted = new System.Threading.SendOrPostCallback(this.OnwithdrawCriminalFilingOperationCompleted);
            }
            this.InvokeAsync("withdrawCriminalFiling", new object[] {
                        MoExchangeRequest}, this.withdrawCriminalFilingOperationCompleted, userState);
        }
        
        private void OnwithdrawCriminalFilingOperationCompleted(object arg) {
            if ((this.withdrawCriminalFilingCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.withdrawCriminalFilingCompleted(this, new withdrawCriminalFilingCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [return: System.Xml.Serialization.XmlElementAttribute("MoExchangeResponse", Namespace="http://www.courts.mo.gov/exchanges/ExchangeDocument/1.0")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("urn:withdrawTrafficFiling", RequestNamespace="http://mocdex.exchanges.courts.mo.gov/1.0", ResponseNamespace="http://mocdex.exchanges.courts.mo.gov/1.0", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public MoExchangeResponsePayloadType withdrawTrafficFiling([System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.courts.mo.gov/exchanges/ExchangeDocument/1.0")] MoExchangeRequestPayloadType MoExchangeRequest) {
            object[] results = this.Invoke("withdrawTrafficFiling", new object[] {
                        MoExchangeRequest});
            return ((MoExchangeResponsePayloadType)(results[0]));
        }
        
        public void withdrawTrafficFilingAsync(MoExchangeRequestPayloadType MoExchangeRequest) {
            this.withdrawTrafficFilingAsync(MoExchangeRequest, null);
        }
        
        public void withdrawTrafficFilingAsync(MoExchangeRequestPayloadType MoExchangeRequest, object userState) {
            if ((this.withdrawTrafficFilingOperationCompleted == null)) {
                this.withdrawTrafficFilingOperationCompleted = new System.Threading.SendOrPostCallback(this.OnwithdrawTrafficFilingOperationCompleted);
            }
            this.InvokeAsync("withdrawTrafficFiling", new object[] {
                        MoExchangeRequest}, this.withdrawTrafficFilingOperationCompleted, userState);
        }
        
        private void OnwithdrawTrafficFilingOperationCompleted(object arg) {
            if ((this.withdrawTrafficFilingCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.withdrawTrafficFilingCompleted(this, new withdrawTrafficFilingCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [return: System.Xml.Serialization.XmlElementAttribute("MoExchangeResponse", Namespace="http://www.courts.mo.gov/exchanges/ExchangeDocument/1.0")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("urn:submitFilingValidationErrors", RequestNamespace="http://mocdex.exchanges.courts.mo.gov/1.0", ResponseNamespace="http://mocdex.exchanges.courts.mo.gov/1.0", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public MoExchangeResponsePayloadType submitFilingValidationErrors([System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.courts.mo.gov/exchanges/ExchangeDocument/1.0")] MoExchangeRequestPayloadType MoExchangeRequest) {
            object[] results = this.Invoke("submitFilingValidationErrors", new object[] {
                        MoExchangeRequest});
            return ((MoExchangeResponsePayloadType)(results[0]));
        }
        
        public void submitFilingValidationErrorsAsync(MoExchangeRequestPayloadType MoExchangeRequest) {
            this.submitFilingValidationErrorsAsync(MoExchangeRequest, null);
        }
        
        public void submitFilingValidationErrorsAsync(MoExchangeRequestPayloadType MoExchangeRequest, object userState) {
            if ((this.submitFilingValidationErrorsOperationCompleted == null)) {
                this.submitFilingValidationErrorsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsubmitFilingValidationErrorsOperationCompleted);
            }
            this.InvokeAsync("submitFilingValidationErrors", new object[] {
                        MoExchangeRequest}, this.submitFilingValidationErrorsOperationCompleted, userState);
        }
        
        private void OnsubmitFilingValidationErrorsOperationCompleted(object arg) {
            if ((this.submitFilingValidationErrorsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.submitFilingValidationErrorsCompleted(this, new submitFilingValidationErrorsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [return: System.Xml.Serialization.XmlElementAttribute("return")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("urn:isAvailable", RequestNamespace="http://mocdex.exchanges.courts.mo.gov/1.0", ResponseNamespace="http://mocdex.exchanges.courts.mo.gov/1.0", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string isAvailable(string request) {
            object[] results = this.Invoke("isAvailable", new object[] {
                        request});
            return ((string)(results[0]));
        }
        
        public void isAvailableAsync(string request) {
            this.isAvailableAsync(request, null);
        }
        
        public void isAvailableAsync(string request, object userState) {
            if ((this.isAvailableOperationCompleted == null)) {
                this.isAvailableOperationCompleted = new System.Threading.SendOrPostCallback(this.OnisAvailableOperationCompleted);
            }
            this.InvokeAsync("isAvailable", new object[] {
                        request}, this.isAvailableOperationCompleted, userState);
        }
        
        private void OnisAvailableOperationCompleted(object arg) {
            if ((this.isAvailableCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.isAvailableCompleted(this, new isAvailableCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [return: System.Xml.Serialization.XmlElementAttribute("return")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("urn:getCourtREsponse", RequestNamespace="http://mocdex.exchanges.courts.mo.gov/1.0", ResponseNamespace="http://mocdex.exchanges.courts.mo.gov/1.0", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string getCourtResponse(string paCaseId) {
            object[] results = this.Invoke("getCourtResponse", new object[] {
                        paCaseId});
            return ((string)(results[0]));
        }
        
        public void getCourtResponseAsync(string paCaseId) {
            this.getCourtResponseAsync(paCaseId, null);
        }
        
        public void getCourtResponseAsync(string paCaseId, object userState) {
            if ((this.getCourtResponseOperationCompleted == null)) {
                this.getCourtResponseOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetCourtResponseOperationCompleted);
            }
            this.InvokeAsync("getCourtResponse", new object[] {
                        paCaseId}, this.getCourtResponseOperationCompleted, userState);
        }
        
        private void OngetCourtResponseOperationCompleted(object arg) {
            if ((this.getCourtResponseCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getCourtResponseCompleted(this, new getCourtResponseCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        new public void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
        
        private bool IsLocalFileSystemWebService(string url) {
            if (((url == null) 
                        || (url == string.Empty))) {
                return false;
            }
            System.Uri wsUri = new System.Uri(url);
            if (((wsUri.Port >= 1024) 
                        && (string.Compare(wsUri.Host, "localHost", System.StringComparison.OrdinalIgnoreCase) == 0))) {
                return true;
            }
            return false;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.courts.mo.gov/exchanges/ExchangeDocument/1.0")]
    public class MoExchangeRequestPayloadType {
        
        private MoExChangeHeaderType moExchangeHeaderField;
        
        private string[] moExchangeStructuredDataPayloadField;
        
        private MoExchangeNotificationType moExchangeNotificationField;
        
        public MoExChangeHeaderType MoExchangeHeader {
            get {
                return this.moExchangeHeaderField;
            }
            set {
                this.moExchangeHeaderField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute("MoExchangeStructuredData", IsNullable=false)]
        public string[] MoExchangeStructuredDataPayload {
            get {
                return this.moExchangeStructuredDataPayloadField;
            }
            set {
                this.moExchangeStructuredDataPayloadField = value;
            }
        }
        
        public MoExchangeNotificationType MoExchangeNotification {
            get {
                return this.moExchangeNotificationField;
            }
            set {
                this.moExchangeNotificationField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.courts.mo.gov/exchanges/ExchangeDocument/1.0")]
    public class MoExChangeHeaderType {
        
        private string headerVersionField;
        
        private string serviceNameField;
        
        private string serviceVersionField;
        
        private string transactionNameField;
        
        private string transactionTypeField;
        
        private string messageIDField;
        
        private string messagePriorityField;
        
        private string messageTypeField;
        
        private string requestOriginatorField;
        
        private string sourceLogicalNameField;
        
        private string destinationLogicalNameField;
        
        private string notificationDestinationsField;
        
        private string sourceORIField;
        
        private string destinationORIField;
        
        private string payloadFormatField;
        
        private string futurePathField;
        
        private string delayedResponsePathField;
        
        private string pastPathField;
        
        private string logLevelField;
        
        private string errorIDField;
        
        private string userIDField;
        
        private string creationTimestampField;
        
        private string expiryPeriodField;
        
        private string confidentialityFlagField;
        
        public string HeaderVersion {
            get {
                return this.headerVersionField;
            }
            set {
                this.headerVersionField = value;
            }
        }
        
        public string ServiceName {
            get {
                return this.serviceNameField;
            }
            set {
                this.serviceNameField = value;
            }
        }
        
        public string ServiceVersion {
            get {
                return this.serviceVersionField;
            }
            set {
                this.serviceVersionField = value;
            }
        }
        
        public string TransactionName {
            get {
                return this.transactionNameField;
            }
            set {
                this.transactionNameField = value;
            }
        }
        
        public string TransactionType {
            get {
                return this.transactionTypeField;
            }
            set {
                this.transactionTypeField = value;
            }
        }
        
        public string MessageID {
            get {
                return this.messageIDField;
            }
            set {
                this.messageIDField = value;
            }
        }
        
        public string MessagePriority {
            get {
                return this.messagePriorityField;
            }
            set {
                this.messagePriorityField = value;
            }
        }
        
        public string MessageType {
            get {
                return this.messageTypeField;
            }
            set {
                this.messageTypeField = value;
            }
        }
        
        public string RequestOriginator {
            get {
                return this.requestOriginatorField;
            }
            set {
                this.requestOriginatorField = value;
            }
        }
        
        public string SourceLogicalName {
            get {
                return this.sourceLogicalNameField;
            }
            set {
                this.sourceLogicalNameField = value;
            }
        }
        
        public string DestinationLogicalName {
            get {
                return this.destinationLogicalNameField;
            }
            set {
                this.destinationLogicalNameField = value;
            }
        }
        
        public string NotificationDestinations {
            get {
                return this.notificationDestinationsField;
            }
            set {
                this.notificationDestinationsField = value;
            }
        }
        
        public string SourceORI {
            get {
                return this.sourceORIField;
            }
            set {
                this.sourceORIField = value;
            }
        }
        
        public string DestinationORI {
            get {
                return this.destinationORIField;
            }
            set {
                this.destinationORIField = value;
            }
        }
        
        public string PayloadFormat {
            get {
                return this.payloadFormatField;
            }
            set {
                this.payloadFormatField = value;
            }
        }
        
        public string FuturePath {
            get {
                return this.futurePathField;
            }
            set {
                this.futurePathField = value;
            }
        }
        
        public string DelayedResponsePath {
            get {
                return this.delayedResponsePathField;
            }
            set {
                this.delayedResponsePathField = value;
            }
        }
        
        public string PastPath {
            get {
                return this.pastPathField;
            }
            set {
                this.pastPathField = value;
            }
        }
        
        public string LogLevel {
            get {
                return this.logLevelField;
            }
            set {
                this.logLevelField = value;
            }
        }
        
        public string ErrorID {
            get {
                return this.errorIDField;
            }
            set {
                this.errorIDField = value;
            }
        }
        
        public string UserID {
            get {
                return this.userIDField;
            }
            set {
                this.userIDField = value;
            }
        }
        
        public string CreationTimestamp {
            get {
                return this.creationTimestampField;
            }
            set {
                this.creationTimestampField = value;
            }
        }
        
        public string ExpiryPeriod {
            get {
                return this.expiryPeriodField;
            }
            set {
                this.expiryPeriodField = value;
            }
        }
        
        public string ConfidentialityFlag {
            get {
                return this.confidentialityFlagField;
            }
            set {
                this.confidentialityFlagField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.courts.mo.gov/exchanges/ExchangeDocument/1.0")]
    public class MoExchangeRequestType {
        
        private MoExchangeRequestPayloadType moExchangeRequestField;
        
        private MoExchangeNotificationType moExchangeNotificationField;
        
        public MoExchangeRequestPayloadType MoExchangeRequest {
            get {
                return this.moExchangeRequestField;
            }
            set {
                this.moExchangeRequestField = value;
            }
        }
        
        public MoExchangeNotificationType MoExchangeNotification {
            get {
                return this.moExchangeNotificationField;
            }
            set {
                this.moExchangeNotificationField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.courts.mo.gov/exchanges/ExchangeDocument/1.0")]
    public class MoExchangeNotificationType {
        
        private string messageIDField;
        
        private string sourceField;
        
        private string destinationField;
        
        private string priorityField;
        
        private string deliveryAgentField;
        
        private string notificationMessageField;
        
        private DeliveryAgentHeaderType deliveryAgentHeaderField;
        
        public string MessageID {
            get {
                return this.messageIDField;
            }
            set {
                this.messageIDField = value;
            }
        }
        
        public string Source {
            get {
                return this.sourceField;
            }
            set {
                this.sourceField = value;
            }
        }
        
        public string Destination {
            get {
                return this.destinationField;
            }
            set {
                this.destinationField = value;
            }
        }
        
        public string Priority {
            get {
                return this.priorityField;
            }
            set {
                this.priorityField = value;
            }
        }
        
        public string DeliveryAgent {
            get {
                return this.deliveryAgentField;
            }
            set {
                this.deliveryAgentField = value;
            }
        }
        
        public string NotificationMessage {
            get {
                return this.notificationMessageField;
            }
            set {
                this.notificationMessageField = value;
            }
        }
        
        public DeliveryAgentHeaderType DeliveryAgentHeader {
            get {
                return this.deliveryAgentHeaderField;
            }
            set {
                this.deliveryAgentHeaderField = value;
            }
        }
    }
}
