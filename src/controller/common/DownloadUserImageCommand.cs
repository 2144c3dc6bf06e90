/*
 * Downloads an image from a URL and assigns it to the given user model, holding the command until
 * the download callback runs.
 */
using com.telrania.dice.legends.model.user.api;
using com.telrania.dice.legends.service.userservice.api;
using strange.extensions.command.impl;
using UnityEngine;

namespace com.telrania.dice.legends.controller.common {
  public class DownloadUserImageCommand : EventCommand {

    [Inject]
    public IUserService UserService { get; set; }

    public override void Execute() {
      Args args = (Args)evt.data;
      // Retaining keeps the sequence waiting until OnComplete releases the command.
      Retain();
      // The lambda captures args.User, so the texture goes to the user named in the event, not to
      // any current user.
      UserService.GetUserImage(args.Url, t => OnComplete(t, args.User));
    }

    private void OnComplete(Texture2D texture, IUserModel user) {
      user.Image = texture;
      Release();
    }

    public struct Args {
      public readonly string Url;
      public readonly IUserModel User;

      public Args(string url, IUserModel user) {
        Url = url;
        User = user;
      }
    }
  }
}
