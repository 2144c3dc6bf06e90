/*
 * Logs in to the REST client service, as a Facebook user when the platform's local user is one and
 * otherwise as a guest. On success it stores the returned user and session ids in the user model.
 * It also builds an SFSUser from that id and the model's name. On a null response it logs,
 * dispatches the maintenance signal and fails.
 */
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.model.login;
using com.telrania.dice.legends.model.user.api;
using com.telrania.dice.legends.service.network.requsetbuilder;
using com.telrania.dice.legends.service.restclient;
using com.telrania.dice.legends.service.userservice.api;
using com.telrania.dice.legends.service.userservice.api.facebook;
using com.telrania.dice.legends.util;
using Sfs2X.Entities;
using strange.extensions.command.impl;
using System;
using UnityEngine.SocialPlatforms;

namespace com.telrania.dice.legends.controller.network
{
    public class LoginClientServiceCommand : Command
    {
        [Inject] public IRestClient ClientService { get; set; }

        [Inject] public ISocialPlatform SocialPlatform { get; set; }

        [Inject] public IUserModel UserModel { get; set; }

        [Inject] public ApplicationSignal.LoadingError LoadingErrorSignal { get; set; }
		[Inject] public ApplicationSignal.MaintenanceMode MaintenanceModeSignal { get; set; }

        [Inject] public IRequestBuidler<ClientServiceRequestBuilder.RequestType> RequestBuilder { get; set; }

        public override void Execute()
        {
            Retain();

            var url = RequestBuilder.CreateRequest(ClientServiceRequestBuilder.RequestType.Login).Build();

            // The cast yields null for any local user that is not a Facebook user, which selects
            // the guest branch.
            var facebookUser = SocialPlatform.localUser as IFacebookLocalUser;

            LoginCommand loginCommand = facebookUser != null
                ? new LoginCommandBuilder().AddFacebookUser(facebookUser).Build()
                : new LoginCommandBuilder().AddGuestUser(SocialPlatform.localUser).Build();

            ClientService.Post(url, loginCommand,
                (LoginCommandResponse response) =>
                {
                    if (response == null)
                    {
						DlLogger.LogError(DlLogger.LogCategory.Login, "Can't login to game services.");
						MaintenanceModeSignal.Dispatch("8");
                        Fail();
                        return;
                    }

                    UserModel.SetSessionParameters(response.UserId, response.SessionId);
                    // The returned user id must convert to a 32-bit integer, or Convert.ToInt32
                    // throws.
                    UserModel.User = new SFSUser(Convert.ToInt32(response.UserId), UserModel.Name, true);

                    DlLogger.LogInfo(DlLogger.LogCategory.Login, $"Login to client service. UserId: {response.UserId}");

                    Release();
                });
        }
    }
}
