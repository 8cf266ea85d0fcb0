namespace LicenseScanner.TalleZa
{
    [System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "2.0.50727.1378")]
    public delegate void BuildFullNameCompletedEventHandler(object sender, BuildFullNameCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "2.0.50727.1378")]
    public delegate void BuildNickNameCompletedEventHandler(object sender, BuildNickNameCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "2.0.50727.1378")]
    public delegate void CheckForMatchesCompletedEventHandler(object sender, CheckForMatchesCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "2.0.50727.1378")]
    public delegate void CheckForMatchesWithEmailCompletedEventHandler(object sender, CheckForMatchesWithEmailCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "2.0.50727.1378")]
    public delegate void DecodeVINCompletedEventHandler(object sender, DecodeVINCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "2.0.50727.1378")]
    public delegate void GetDealerOptionCompletedEventHandler(object sender, GetDealerOptionCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "2.0.50727.1378")]
    public delegate void GetDeskManagersCompletedEventHandler(object sender, GetDeskManagersCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "2.0.50727.1378")]
    public delegate void GetLicenseScanDocumentCompletedEventHandler(object sender, GetLicenseScanDocumentCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "2.0.50727.1378")]
    public delegate void GetLocationsCompletedEventHandler(object sender, GetLocationsCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "2.0.50727.1378")]
    public delegate void GetMakesCompletedEventHandler(object sender, GetMakesCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "2.0.50727.1378")]
    public delegate void GetModelsCompletedEventHandler(object sender, GetModelsCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "2.0.50727.1378")]
    public delegate void GetSalespeopleCompletedEventHandler(object sender, GetSalespeopleCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "2.0.50727.1378")]
    public delegate void GetStatesCompletedEventHandler(object sender, GetStatesCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "2.0.50727.1378")]
    public delegate void GetTitlesCompletedEventHandler(object sender, GetTitlesCompletedEventArgs e);

    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCode("System.Xml", "2.0.50727.1378")]
    [System.Xml.Serialization.XmlType(Namespace = "http://sales.example/webservices/")]
    public enum OptionDefinitions
    {
        DealerForms,
        EmailNotify,
        Outlook,
        InternetLeadDefaultEmployee,
        InternetLeadDefaultLocation,
        ThirdPartyACT,
        IPRestrictions,
        IPRangesValid,
        IPRestrictBypass,
        Enterprise,
        ThirdPartyNoPurchase,
        ACTAddManager,
        ACTAddSalespeople,
        ACTDealSold,
        PDFDocGenEmail,
        CTDisableFollowup,
        aaXchange,
        aaXchangeDealerCode,
        ProDeskCRM,
        DocGen_NoBanners,
        DocGen_Type,
        EmpDealDesk,
        AutoResponder,
        AutoResponderTest,
        AutoResponderTimes,
        EmailEditGlobalEmail,
        EmailRREmpDisabled,
        SrvIntMinYear,
        ThirdPartyEpen,
        ThirdPartyGAMS,
        LimitLocationAccess,
        EmpRecordPurchase,
        EmpLostDeal,
        EmpUnqualified,
        QuickRptEmpDisabled,
        PPExecute,
    }

    [System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "2.0.50727.1378")]
    public delegate void PingCompletedEventHandler(object sender, PingCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "2.0.50727.1378")]
    public delegate void SearchForStockNumberCompletedEventHandler(object sender, SearchForStockNumberCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "2.0.50727.1378")]
    public delegate void UploadLicensesByVINCompletedEventHandler(object sender, UploadLicensesByVINCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "2.0.50727.1378")]
    public delegate void UploadLicensesCompletedEventHandler(object sender, UploadLicensesCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "2.0.50727.1378")]
    public delegate void ValidateLoginCompletedEventHandler(object sender, ValidateLoginCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "2.0.50727.1378")]
    public partial class BuildFullNameCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs { private BuildFullNameCompletedEventArgs() : base(null, false, null) { } }
    [System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "2.0.50727.1378")]
    public partial class BuildNickNameCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs { private BuildNickNameCompletedEventArgs() : base(null, false, null) { } }
    [System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "2.0.50727.1378")]
    public partial class CheckForMatchesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs { private CheckForMatchesCompletedEventArgs() : base(null, false, null) { } }
    [System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "2.0.50727.1378")]
    public partial class CheckForMatchesWithEmailCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs { private CheckForMatchesWithEmailCompletedEventArgs() : base(null, false, null) { } }
    [System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "2.0.50727.1378")]
    public partial class DecodeVINCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs { private DecodeVINCompletedEventArgs() : base(null, false, null) { } }
    [System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "2.0.50727.1378")]
    public partial class GetDealerOptionCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs { private GetDealerOptionCompletedEventArgs() : base(null, false, null) { } }
    [System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "2.0.50727.1378")]
    public partial class GetDeskManagersCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs { private GetDeskManagersCompletedEventArgs() : base(null, false, null) { } }
    [System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "2.0.50727.1378")]
    public partial class GetLicenseScanDocumentCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs { private GetLicenseScanDocumentCompletedEventArgs() : base(null, false, null) { } }
    [System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "2.0.50727.1378")]
    public partial class GetLocationsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs { private GetLocationsCompletedEventArgs() : base(null, false, null) { } }
    [System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "2.0.50727.1378")]
    public partial class GetMakesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs { private GetMakesCompletedEventArgs() : base(null, false, null) { } }
    [System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "2.0.50727.1378")]
    public partial class GetModelsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs { private GetModelsCompletedEventArgs() : base(null, false, null) { } }
    [System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "2.0.50727.1378")]
    public partial class GetSalespeopleCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs { private GetSalespeopleCompletedEventArgs() : base(null, false, null) { } }
    [System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "2.0.50727.1378")]
    public partial class GetStatesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs { private GetStatesCompletedEventArgs() : base(null, false, null) { } }
    [System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "2.0.50727.1378")]
    public partial class GetTitlesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs { private GetTitlesCompletedEventArgs() : base(null, false, null) { } }
    [System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "2.0.50727.1378")]
    public partial class PingCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs { private PingCompletedEventArgs() : base(null, false, null) { } }
    [System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "2.0.50727.1378")]
    public partial class SearchForStockNumberCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs { private SearchForStockNumberCompletedEventArgs() : base(null, false, null) { } }
    [System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "2.0.50727.1378")]
    public partial class UploadLicensesByVINCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs { private UploadLicensesByVINCompletedEventArgs() : base(null, false, null) { } }
    [System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "2.0.50727.1378")]
    public partial class UploadLicensesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs { private UploadLicensesCompletedEventArgs() : base(null, false, null) { } }
    [System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "2.0.50727.1378")]
    public partial class ValidateLoginCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs { private ValidateLoginCompletedEventArgs() : base(null, false, null) { } }
}
