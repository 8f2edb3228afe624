// Stand-in for the Xamarin.Forms.Extended.InfiniteScrolling package, which no registry serves.
// The collection appends what OnLoadMore returns when the list shows its last item.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Threading.Tasks;

namespace Xamarin.Forms.Extended
{
    public class InfiniteScrollCollection<T> : ObservableCollection<T>, IInfiniteScrollLoader
    {
        public Func<Task<IEnumerable<T>>> OnLoadMore { get; set; }
        public bool IsLoadingMore { get; private set; }

        public void AddRange(IEnumerable<T> items)
        {
            foreach (var item in items) Items.Add(item);
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(nameof(Count)));
        }

        /// <summary>Loads the next page once the list has items and no load is running.</summary>
        public async Task LoadMoreAsync()
        {
            if (IsLoadingMore || OnLoadMore == null || Count == 0) return;
            IsLoadingMore = true;
            try
            {
                var more = await OnLoadMore();
                if (more != null) AddRange(more);
            }
            finally { IsLoadingMore = false; }
        }
    }

    public interface IInfiniteScrollLoader
    {
        Task LoadMoreAsync();
    }

    public class InfiniteScrollBehavior : Behavior<ListView>
    {
        protected override void OnAttachedTo(ListView list)
        {
            base.OnAttachedTo(list);
            list.ItemAppearing += OnItemAppearing;
        }

        protected override void OnDetachingFrom(ListView list)
        {
            list.ItemAppearing -= OnItemAppearing;
            base.OnDetachingFrom(list);
        }

        static async void OnItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            if (((ListView)sender).ItemsSource is IInfiniteScrollLoader loader && loader is System.Collections.IList items
                && items.Count > 0 && Equals(items[items.Count - 1], e.Item))
                await loader.LoadMoreAsync();
        }
    }
}
