/*
 * Defines the contract for turning a call string into CallLeadInfo.
 */
namespace GalmeLix.CallParsers
{
	public interface IParser
	{
		CallLeadInfo Parse(string call);
	}
}
