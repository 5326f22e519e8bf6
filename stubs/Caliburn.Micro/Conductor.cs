// Stand-in for Caliburn.Micro 1.x Conductor<T>.Collection.OneActive: a screen holding many items of
// which one is active; the item follows the conductor's activation.
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Navigation;

namespace Caliburn.Micro
{
    public static class Conductor<T> where T : class
    {
        public static class Collection
        {
            public class OneActive : Screen
            {
                private readonly BindableCollection<T> _items = new BindableCollection<T>();
                private T _activeItem;

                public OneActive()
                {
                    _items.CollectionChanged += ItemsChanged;
                }

                /// <summary>
                /// Adding an item makes this conductor its parent; removing the active item closes it and
                /// activates the item that took its place.
                /// </summary>
                public IObservableCollection<T> Items
                {
                    get { return _items; }
                }

                public T ActiveItem
                {
                    get { return _activeItem; }
                    private set
                    {
                        _activeItem = value;
                        NotifyOfPropertyChange("ActiveItem");
                    }
                }

                /// <summary>
                /// Deactivates the current item, adds the item when it is new, makes it the active one and
                /// activates it when the conductor is active.
                /// </summary>
                public void ActivateItem(T item)
                {
                    if (item != null && ReferenceEquals(item, ActiveItem))
                    {
                        if (IsActive)
                            Activate(item, null);
                        return;
                    }
                    var deactivate = ActiveItem as IDeactivate;
                    if (deactivate != null)
                        deactivate.Deactivate(false);
                    if (item != null && !_items.Contains(item))
                        _items.Add(item);
                    ActiveItem = item;
                    if (IsActive)
                        Activate(item, null);
                }

                protected override void OnActivate(NavigationEventArgs navMode = null)
                {
                    base.OnActivate(navMode);
                    Activate(ActiveItem, navMode);
                }

                protected override void OnDeactivate(bool close)
                {
                    base.OnDeactivate(close);
                    // On close, every item that can be deactivated is closed, but Items keeps its
                    // members in this stub. Caliburn.Micro's OneActive also clears Items after
                    // closing them.
                    if (close)
                    {
                        foreach (var deactivate in _items.OfType<IDeactivate>().ToList())
                            deactivate.Deactivate(true);
                    }
                    else
                    {
                        var deactivate = ActiveItem as IDeactivate;
                        if (deactivate != null)
                            deactivate.Deactivate(false);
                    }
                }

                private static void Activate(T item, NavigationEventArgs navigationArgs)
                {
                    var activate = item as IActivate;
                    if (activate != null)
                        activate.Activate(navigationArgs);
                }

                private void ItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
                {
                    foreach (var child in _items.OfType<IChild>())
                        child.Parent = this;
                    if (ActiveItem == null || _items.Contains(ActiveItem))
                        return;
                    var removed = ActiveItem;
                    var index = e.OldStartingIndex >= 0 ? e.OldStartingIndex : 0;
                    ActiveItem = null;
                    var deactivate = removed as IDeactivate;
                    if (deactivate != null)
                        deactivate.Deactivate(true);
                    if (_items.Count > 0)
                        ActivateItem(_items[System.Math.Min(index, _items.Count - 1)]);
                }
            }
        }
    }
}
