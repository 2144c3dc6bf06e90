using System;
using System.Collections;
using System.Collections.Generic;

namespace com.telrania.dice.legends.view.common.collection.api
{
    /// <summary>
    /// Players holds at most PageSize entries, so a page index maps to PlayerCount / PageSize
    /// pages; for example, 45 players at size 20 gives pages 0, 1 and 2.
    /// </summary>
    public interface IScrollableListModel<T> where T : IPlayerListItemModel
    {
        /// <summary>
        /// User should subscribe on update event and call LoadData method when it's necessary
        /// </summary>
        event Action Update;

        /// <summary>
        /// Players for the views. UpdateView method should be called after this property is changed
        /// Maximum is 'PageSize' players would be set to the property since updating might take a while
        /// Should be null by default
        /// </summary>
        IEnumerable<T> Players { get; }
        
        /// <summary>
        /// Provides a list of players on current page. Maximum is page size
        /// </summary>
        IEnumerable<T> GetPage(int page);

        /// <summary>
        /// Player in the list.
        /// </summary>
        int PlayerCount { get;  }

        /// <summary>
        /// Maximum number of players that would be set to the model at the same time (on each page)
        /// </summary>
        int PageSize { get; }

        /// <summary>
        /// Loads list data for the given page. Max size is 'PageSize'. Page is zero indexed.
        /// </summary>
        void LoadData(int page);
    }
}
