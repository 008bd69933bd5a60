// Stand-in for Steamworks.NET's client core: SteamAPI (the callback pump that SteamManager runs every frame) and
// Callback<T> (a handler registered for one kind of answer from the Steam service). The service here is the
// in-memory stand-in of this folder; its answers wait in a queue and reach the handlers on a later frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Steamworks
{
	internal static class SteamAPI
	{
		// the app's id on Steam: a plain value
		internal const uint AppId = 480;

		class Answer
		{
			internal int frame;
			internal Action deliver;
		}

		static readonly List<Answer> answers = new List<Answer>();

		// the service answers: the answer is handed out by a RunCallbacks of a later frame
		internal static void Post<T>(T answer)
		{
			answers.Add(new Answer { frame = Time.frameCount, deliver = delegate { Callback<T>.Dispatch(answer); } });
		}

		// hands the answers that have arrived to the handlers registered for them, in the order they came
		internal static void RunCallbacks()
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
}
