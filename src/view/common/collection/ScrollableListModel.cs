/*
 * Stores the loaded players for a paged list and raises Update after each change, so subscribers
 * can redraw. Subclasses give the page size, set PlayerCount and load pages through LoadData.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace com.telrania.dice.legends.view.common.collection {
    public abstract class ScrollableListModel<T>: api.IScrollableListModel<T> where T : api.IPlayerListItemModel {
        protected List<T> PlayerList = new List<T>();

        public event Action Update;

        public IEnumerable<T> Players
        {
            get { return PlayerList; }
        }

        public IEnumerable<T> GetPage(int page)
        {
            // GetRange throws when the page runs past the loaded players. For example, page 2 with
            // a page size of 20 needs at least 60 players.
            return PlayerList.GetRange(page * PageSize, PageSize);
        }

        public void AddRange(int index, IEnumerable<T> players)
        {
            // InsertRange throws if index is greater than the current count.
            PlayerList.InsertRange(index, players);
            FireUpdate();
        }

        public void SetPlayers(IEnumerable<T> elements)
        {
            // Replaces the list with a new one built from the elements, rather than adding to it.
            PlayerList = elements.ToList();
            FireUpdate();
        }

        protected void FireUpdate()
        {
            if (Update != null)
            {
                Update();
            }
        }

        /// <summary>
        /// Set by subclasses; the mediator compares it with the loaded count to decide whether to
        /// request more pages.
        /// </summary>
        public int PlayerCount {
            get;
            protected set;
        }

        public abstract int PageSize { get; }
        public abstract void LoadData(int page);
    }
}
