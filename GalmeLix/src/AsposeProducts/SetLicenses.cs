/*
 * Applies the shared license file to four Aspose components (PDF forms, PDF, Word and Excel)
 * through one static call, License(), so code using any of them can license all of them at once.
 * Nothing is cached, so every call repeats all four SetLicense calls.
 */
using Aspose.Pdf;
using a2Pdf = Aspose.Pdf.Form;

using Aspose.Word;
using a2Word = Aspose.Word;

using a2Excel = Aspose.Excel;


namespace GalmeLix.AsposeProducts
{
	/// <summary>
	/// This class will not maintain static information.  Instead, it will serve to be included within the 
	/// GalmeLix library and should be called from within every class using the Aspose products (FillPDF, FillWord, FillExcel) in order to ensure
	/// proper licensing.
	/// </summary>
	public class SetLicenses
	{
		/// <summary>
		/// The SetLicenses Constructor.  This constructor should not ever be called.  Instead, jsut use SetLicense.License() which creates an instance of itself as it is
		/// requested
		/// </summary>
		private SetLicenses()
		{}

		
		/// <summary>
		/// License is a static utility method to go ahead and set the appropriate Aspose licenses.  I think that we may want to set the rules at some other point, but for
		/// now will just require all three to be set for EVERYONE.
		/// </summary>
		public static void License()
		{

			// Each component has its own license object, so the same resource name is passed four
			// times. If one SetLicense call throws, the calls after it are not reached.
			a2Pdf.License lPDFForm = new Aspose.Pdf.Form.License();
			lPDFForm.SetLicense("GalmeLix.AsposeProducts.Aspose.Custom.lic");

			Aspose.Pdf.License lPDF = new Aspose.Pdf.License();
			lPDF.SetLicense("GalmeLix.AsposeProducts.Aspose.Custom.lic");

            a2Word.License lWordDoc = new a2Word.License();
            lWordDoc.SetLicense("GalmeLix.AsposeProducts.Aspose.Custom.lic");

            a2Excel.License lExcelSheet = new a2Excel.License();
            lExcelSheet.SetLicense("GalmeLix.AsposeProducts.Aspose.Custom.lic");
		}
	}
}
