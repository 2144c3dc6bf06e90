/*
 * Keeps tutorial progress in a shared tutorial-state object and syncs it between local persistent
 * storage and the server. Loading prefers the locally saved copy and asks the server only when
 * none exists. In either case it fills the state, then calls the caller's callback and raises
 * TutorialStateLoaded. Each change (setting a step or passing a tutorial) updates the in-memory
 * state and posts the whole serialized state to the server. The local copy is rewritten only when
 * the server reports success, and the query methods read only what the state object holds at the
 * time, so they reflect saved progress only after loading completes.
 */
using System;
using System.Linq;
using com.telrania.dice.legends.service.network.requsetbuilder;
using com.telrania.dice.legends.service.restclient;
using com.telrania.dice.legends.model.ftue;
using com.telrania.dice.legends.model.dto;
using static com.telrania.dice.legends.service.network.requsetbuilder.ClientServiceRequestBuilder;
using com.telrania.dice.legends.service.persistentstorageproxy.api;
using com.telrania.dice.legends.service.persistentstorageproxy.impl;
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;

namespace com.telrania.dice.legends.service.ftue 
{
	public class TutorialService : ITutorialService 
	{
		public event Action TutorialStateLoaded;
		
		[Inject]
		public IRequestBuidler<RequestType> RequestBuidler { get; set; }
		
		[Inject]
		public IRestClient ClientService { get; set; }
		
		[Inject]
		public ITutorialState TutorialState { get; set; }
		
		[Inject]
		public ICoroutineManager CoroutineManager { get; set; }
		
		[Inject]
		public IPersistentStorage<DataKey> PersistantStorage { get; set; }

		[Inject(ContextKeys.CONTEXT_DISPATCHER)]
		public IEventDispatcher Dispatcher { get; set; }
		
		public bool IsPassed(string name)
		{
			// Uses string equality, so the match is exact and case-sensitive.
			return TutorialState.PassedTutorials.Any(s => s.Equals(name));
		}

		public bool GetTutorialState(string tutorialName, out int tutorialState)
		{
			// Returns false when the tutorial has no stored step.
			return TutorialState.ActiveTutorialState.TryGetValue(tutorialName, out tutorialState);
		}

		public void SetTutorialState(string tutorialName, int tutorialState)
		{
			// The indexer adds a new entry or overwrites the existing step.
			TutorialState.ActiveTutorialState[tutorialName] = tutorialState;
			
			UploadTutorialState();
		}

		public void PassTutorial(string tutorialName)
		{
			TutorialState.PassTutorial(tutorialName);
			
			UploadTutorialState();
		}

		/// <summary>
		/// The local branch completes synchronously, but the server branch completes only when the
		/// response handler runs.
		/// </summary>
		public void LoadTutorialState(Action onComplete)
		{
			Action fireReady = () =>
			{
				// The caller's callback runs before the event's subscribers.
				onComplete();
				
				if (TutorialStateLoaded != null)
				{
					TutorialStateLoaded();
				}
			};

			if (PersistantStorage.HasKey(DataKey.TutorialState))
			{
				string savedTutorialState = PersistantStorage.LoadData<string>(DataKey.TutorialState);

				TutorialState.Deserialize(savedTutorialState);
				
				fireReady();
				
				return;
			}

			Action<GetTutorialStatusResponse> handler = response =>
			{
				// Caching the server copy makes the next load take the local branch with no
				// request.
				PersistantStorage.SaveData(DataKey.TutorialState, response.Status);
				TutorialState.Deserialize(response.Status);
				
				fireReady();
			};

			var request = RequestBuidler.CreateRequest(RequestType.Tutorial).Build();
			
			ClientService.Get<GetTutorialStatusResponse>(request, null, handler);
		}
		
		private void UploadTutorialState()
		{
			// Serialized once, so the handler saves exactly the snapshot that was uploaded, even
			// if the state changes before the response arrives.
			string tutorState = TutorialState.Serialize();

			Action<SaveTutorialStatusResponse> handler = response =>
			{
				// An error code of zero means success. On failure the local copy keeps its older
				// value, so a later load from storage restores the state from before this change.
				if (response.Result.ErrorCode == 0)
				{
					PersistantStorage.SaveData(DataKey.TutorialState, tutorState);
				}
				else
				{
					Debug.LogError("Upload tutorial state fail.");
					Debug.LogError(response.Result.ErrorMessage);
				}
			};
			
			var request = RequestBuidler.CreateRequest(RequestType.Tutorial).Build();

			ClientService.Post<SaveTutorialStatusResponse>(request, new SaveTutorialStatusRequest(tutorState), handler);
		}
	}
}
