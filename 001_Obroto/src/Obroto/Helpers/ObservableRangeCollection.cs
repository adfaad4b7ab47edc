/*
 * An ObservableCollection that takes many items at once and notifies once. AddRange appends
 * straight to the inner Items list, which raises nothing per item, then sends Count, the indexer
 * and a single Reset. ReplaceRange empties the list the same silent way and refills it through
 * AddRange.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace Obroto.Helpers
{
    /// <summary>
    /// ObservableCollection that adds or replaces many items with one Reset notification.
    /// </summary>
    public class ObservableRangeCollection<T> : ObservableCollection<T>
    {
        public ObservableRangeCollection()
        {
        }

        public void AddRange(IEnumerable<T> collection)
        {
            foreach (var item in collection)
            {
                Items.Add(item);
            }
            OnPropertyChanged(new PropertyChangedEventArgs("Count"));
            OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        public void ReplaceRange(IEnumerable<T> collection)
        {
            // The input is copied first, so a query over this same collection still has its items
            // after Clear. An empty input still ends in a Reset.
            var items = new List<T>(collection);
            Items.Clear();
            AddRange(items);
        }
    }
}
