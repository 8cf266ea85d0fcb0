namespace LicenseScanner.TalleZa
{
    using LicenseScanner.Data;

    [System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "2.0.50727.1378")]
    [System.Diagnostics.DebuggerStepThrough]
    [System.ComponentModel.DesignerCategory("code")]
    [System.Web.Services.WebServiceBinding(Name = "LicenseScannerServiceSoap", Namespace = "http://sales.example/webservices/")]
    public partial class LicenseScannerService : System.Web.Services.Protocols.SoapHttpClientProtocol
    {
        public LicenseScannerService()
        {
            this.Url = "http://talleza.example/webservices/LicenseScannerService.asmx";
        }

        [System.Web.Services.Protocols.SoapDocumentMethod("http://sales.example/webservices/ValidateLogin", RequestNamespace = "http://sales.example/webservices/", ResponseNamespace = "http://sales.example/webservices/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int ValidateLogin(string version, string dealerId, string userName, string password)
        {
            object[] results = this.Invoke("ValidateLogin", new object[] { version, dealerId, userName, password });
            return ((int)(results[0]));
        }

        [System.Web.Services.Protocols.SoapDocumentMethod("http://sales.example/webservices/GetStates", RequestNamespace = "http://sales.example/webservices/", ResponseNamespace = "http://sales.example/webservices/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public State[] GetStates()
        {
            object[] results = this.Invoke("GetStates", new object[] {});
            return ((State[])(results[0]));
        }

        [System.Web.Services.Protocols.SoapDocumentMethod("http://sales.example/webservices/GetTitles", RequestNamespace = "http://sales.example/webservices/", ResponseNamespace = "http://sales.example/webservices/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public Title[] GetTitles()
        {
            object[] results = this.Invoke("GetTitles", new object[] {});
            return ((Title[])(results[0]));
        }

        [System.Web.Services.Protocols.SoapDocumentMethod("http://sales.example/webservices/GetMakes", RequestNamespace = "http://sales.example/webservices/", ResponseNamespace = "http://sales.example/webservices/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public VehicleMake[] GetMakes()
        {
            object[] results = this.Invoke("GetMakes", new object[] {});
            return ((VehicleMake[])(results[0]));
        }

        [System.Web.Services.Protocols.SoapDocumentMethod("http://sales.example/webservices/GetModels", RequestNamespace = "http://sales.example/webservices/", ResponseNamespace = "http://sales.example/webservices/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public VehicleModel[] GetModels()
        {
            object[] results = this.Invoke("GetModels", new object[] {});
            return ((VehicleModel[])(results[0]));
        }

        [System.Web.Services.Protocols.SoapDocumentMethod("http://sales.example/webservices/GetSalespeople", RequestNamespace = "http://sales.example/webservices/", ResponseNamespace = "http://sales.example/webservices/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SalesPerson[] GetSalespeople(string dealerId)
        {
            object[] results = this.Invoke("GetSalespeople", new object[] { dealerId });
            return ((SalesPerson[])(results[0]));
        }

        [System.Web.Services.Protocols.SoapDocumentMethod("http://sales.example/webservices/GetDeskManagers", RequestNamespace = "http://sales.example/webservices/", ResponseNamespace = "http://sales.example/webservices/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SalesPerson[] GetDeskManagers(string dealerId)
        {
            object[] results = this.Invoke("GetDeskManagers", new object[] { dealerId });
            return ((SalesPerson[])(results[0]));
        }

        [System.Web.Services.Protocols.SoapDocumentMethod("http://sales.example/webservices/GetLocations", RequestNamespace = "http://sales.example/webservices/", ResponseNamespace = "http://sales.example/webservices/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public Location[] GetLocations(string dealerId)
        {
            object[] results = this.Invoke("GetLocations", new object[] { dealerId });
            return ((Location[])(results[0]));
        }

        [System.Web.Services.Protocols.SoapDocumentMethod("http://sales.example/webservices/GetDealerOption", RequestNamespace = "http://sales.example/webservices/", ResponseNamespace = "http://sales.example/webservices/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetDealerOption(OptionDefinitions option, string dealerId)
        {
            object[] results = this.Invoke("GetDealerOption", new object[] { option, dealerId });
            return ((string)(results[0]));
        }

        [System.Web.Services.Protocols.SoapDocumentMethod("http://sales.example/webservices/UploadLicenses", RequestNamespace = "http://sales.example/webservices/", ResponseNamespace = "http://sales.example/webservices/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int UploadLicenses(string dealerId, string buyerFirstName, string buyerMiddleName, string buyerLastName, string buyerLicense, string buyerBirthDate, string coBuyerFirstName, string coBuyerMiddleName, string coBuyerLastName, string coBuyerLicense, string coBuyerBirthDate, string mailingAddress, string city, string state, string zip, int titleId, int makeId, int modelId, int salespersonId, int deskManagerId, int locationId, byte[] buyerImage, byte[] coBuyerImage)
        {
            object[] results = this.Invoke("UploadLicenses", new object[] { dealerId, buyerFirstName, buyerMiddleName, buyerLastName, buyerLicense, buyerBirthDate, coBuyerFirstName, coBuyerMiddleName, coBuyerLastName, coBuyerLicense, coBuyerBirthDate, mailingAddress, city, state, zip, titleId, makeId, modelId, salespersonId, deskManagerId, locationId, buyerImage, coBuyerImage });
            return ((int)(results[0]));
        }
    }
}
