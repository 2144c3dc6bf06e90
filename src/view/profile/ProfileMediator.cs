using com.telrania.dice.legends.model.user.api;
using strange.extensions.mediation.impl;

namespace com.telrania.dice.legends.view.profile
{
    /// <summary>
    /// Fills the profile popup from the user model and keeps it current while it is open.
    /// </summary>
    public class ProfileMediator : Mediator
    {
        [Inject]
        public ProfileView View { get; set; }

        [Inject]
        public IUserModel UserModel { get; set; }

        public override void OnRegister()
        {
            UserModel.ProfileChanged += View.SetUser;
            View.SetUser(UserModel);
        }

        public override void OnRemove()
        {
            UserModel.ProfileChanged -= View.SetUser;
        }
    }
}
