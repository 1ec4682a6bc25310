namespace LicenseKeys
{
	/// <summary>
	/// The scraper's licence provider: it grants under the same licence state as the engine's.
	/// </summary>
	public class ScraperLicenseProvider : LicenseHost.ColumnLicenseProvider
	{
	}
}
