/*
 * Pivot whose OnLoadedPivotItem override does nothing, so the base's per-item loading work is
 * skipped.
 */
using Microsoft.Phone.Controls;

namespace Dorvira.App.Controls
{
	public class FastPivot : Pivot
	{
		protected override void OnLoadedPivotItem(PivotItem item)
		{
		}
	}
}
