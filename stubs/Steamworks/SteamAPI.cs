// Stand-in for Steamworks.NET's client core: SteamAPI (started by the game's SteamManager, which runs its callback
// pump every frame), Callback<T> (a handler registered for one kind of answer from the Steam service) and
// CallResult<T> (the handler waiting for the answer to one call). The service here is the in-memory stand-in of
// this folder; its answers wait in a queue and reach the handlers on a later frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Steamworks
{
	public static class SteamAPI
	{
		// the app's id on Steam: a plain value
		internal const uint AppId = 480;

		class Answer
		{
			internal int frame;
			internal Action deliver;
		}

		static readonly List<Answer> answers = new List<Answer>();
		static ulong lastCall;

		// the client is there to talk to (the service of this folder, always running), so the API starts
		public static bool Init()
		{
			return true;
		}

		// the service answers: the answer is handed out by a RunCallbacks of a later frame
		internal static void Post<T>(T answer)
		{
			answers.Add(new Answer { frame = Time.frameCount, deliver = delegate { Callback<T>.Dispatch(answer); } });
		}

		// the service answers one call: the answer goes to the CallResult that waits for that call
		internal static SteamAPICall_t PostResult<T>(T answer)
		{
			SteamAPICall_t call = new SteamAPICall_t(++lastCall);
			answers.Add(new Answer { frame = Time.frameCount, deliver = delegate { CallResult<T>.Dispatch(call, answer); } });
			return call;
		}

		// hands the answers that have arrived to the handlers registered for them, in the order they came
		public static void RunCallbacks()
		{
			List<Answer> due = answers.FindAll(a => a.frame < Time.frameCount);
			answers.RemoveAll(a => a.frame < Time.frameCount);
			foreach (Answer a in due)
				a.deliver();
		}
	}

	public sealed class Callback<T>
	{
		public delegate void DispatchDelegate(T param);

		static readonly List<Callback<T>> registered = new List<Callback<T>>();
		readonly DispatchDelegate func;

		Callback(DispatchDelegate func)
		{
			this.func = func;
		}

		// registers the handler; registering the same handler again replaces the earlier registration
		// (its owner has dropped the earlier Callback object for the new one)
		public static Callback<T> Create(DispatchDelegate func)
		{
			registered.RemoveAll(c => c.func.Target == func.Target && c.func.Method == func.Method);
			Callback<T> callback = new Callback<T>(func);
			registered.Add(callback);
			return callback;
		}

		internal static void Dispatch(T answer)
		{
			foreach (Callback<T> c in registered.ToArray())
				c.func(answer);
		}
	}

	public sealed class CallResult<T>
	{
		public delegate void APIDispatchDelegate(T param, bool bIOFailure);

		static readonly List<CallResult<T>> waiting = new List<CallResult<T>>();
		readonly APIDispatchDelegate func;
		SteamAPICall_t call;

		CallResult(APIDispatchDelegate func)
		{
			this.func = func;
		}

		public static CallResult<T> Create(APIDispatchDelegate func)
		{
			return new CallResult<T>(func);
		}

		// waits for the answer to this call; the answer to a call it waited for before is no longer wanted
		public void Set(SteamAPICall_t hAPICall)
		{
			call = hAPICall;
			if (!waiting.Contains(this))
				waiting.Add(this);
		}

		internal static void Dispatch(SteamAPICall_t answered, T answer)
		{
			CallResult<T> result = waiting.Find(c => c.call.m_SteamAPICall == answered.m_SteamAPICall);
			if (result == null)
				return;
			waiting.Remove(result);
			result.func(answer, false);
		}
	}
}
