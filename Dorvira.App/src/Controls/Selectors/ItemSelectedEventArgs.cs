/*
 * Event data that carries one selected item of type T, set only by the constructor.
 */
using System;

namespace Dorvira.App.Controls.Selectors
{
	public class ItemSelectedEventArgs<T> : EventArgs
	{
		public T Item { get; private set; }

		public ItemSelectedEventArgs(T item)
		{
			Item = item;
		}
	}
}
