/*
 * One case of GenericSwitchConverter: Value is returned when the input's text equals Case.
 */
namespace Dorvira.App.Converters
{
	public class GenericCase
	{
		public object Value { get; set; }
		public string Case { get; set; }
	}
}
