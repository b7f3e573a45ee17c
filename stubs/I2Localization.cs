// Stand-in for the I2 Localization plug-in. The project holds no language source,
// so each term stands for itself.
namespace I2.Loc
{
	public static class ScriptLocalization
	{
		public static string Get (string term)
		{
			return term;
		}
	}
}
