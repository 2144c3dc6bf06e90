/*
 * Connects a paged player list model to its scrolling view. Subclasses supply the view and model,
 * and the mediator subscribes to the view's scroll and the model's updates while registered. Start
 * sizes the view, sets the default picture and draws the first content. Each scroll redraws the
 * rows and, while fewer players are loaded than the model's count, asks the model for the next
 * page and shows the loader.
 */
using UnityEngine;
using com.telrania.dice.legends.model.user.api;
using System.Linq;

namespace com.telrania.dice.legends.view.common.collection {
    public abstract class ScrollableListMediator<T> : strange.extensions.mediation.impl.Mediator where T : api.IPlayerListItemModel {

        protected ScrollableListMediator() {}

        [Inject]
        public IUserModel UserModel { get; set; }

        [Inject(ApplicationContext.Variable.DefaultUserImage)]
        public Texture2D DefaultUserImage { get; set; }

        public abstract ScrollableListView ListView { get; }
        public abstract api.IScrollableListModel<T> ListModel { get; }


        public override void OnRegister() {
            ListView.Scroll += OnScroll;
            ListModel.Update += UpdateContent;
        }

        public override void OnRemove() {
            ListView.Scroll -= OnScroll;
            ListModel.Update -= UpdateContent;
        }

        public void Start() {
            // SetScrollSize creates the item views and their lookup map, which UpdateContent
            // needs, so it has to come first.
            ListView.SetScrollSize(ListModel.PageSize);
            ListView.UserListContainer.DefaultImage = DefaultUserImage;
            UpdateContent();
        }

        private void OnScroll() {
            UpdateContent();

            if(ListModel.Players.Count() < ListModel.PlayerCount) {
                // Integer division picks the page after the one at the top row. For example, with
                // a page size of 20 and a scroll position of 45, this asks for page 3.
                int page = (ListView.ScrollPosition / ListModel.PageSize) + 1;
                ListModel.LoadData(page);
                ListView.ToggleLoader(true);
            } else {
                ListView.ToggleLoader(false);
            }
        }

        private void UpdateContent() {
            // Converts the model's items to the interface type that ScrollableListView.SetData
            // takes.
            var data = ListModel.Players.OfType<api.IPlayerListItemModel>().ToList();
            ListView.SetData(data);

            // Calls SetMe only when the current user is among the loaded players.
            var me = data.FirstOrDefault(p => p.UserId == UserModel.UserId);
            if (me != null) {
                ListView.SetMe(me.UserId, me.Place);
            }
        }
    }
}
