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
}
