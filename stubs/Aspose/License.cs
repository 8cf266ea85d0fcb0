// Stand-in for the Aspose Pdf, Pdf.Form, Word and Excel products, a paid licence that is not used here.
// Only the License classes GalmeLix calls. No licence ships and none is made: SetLicense always refuses.
namespace Aspose
{
	public class LicenseBase
	{
		public void SetLicense(string licenseName)
		{
			throw new System.InvalidOperationException("No Aspose licence is installed: " + licenseName);
		}
	}
}

namespace Aspose.Pdf
{
	public class License : Aspose.LicenseBase {}
}

namespace Aspose.Pdf.Form
{
	public class License : Aspose.LicenseBase {}
}

namespace Aspose.Word
{
	public class License : Aspose.LicenseBase {}
}

namespace Aspose.Excel
{
	public class License : Aspose.LicenseBase {}
}
