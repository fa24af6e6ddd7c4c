// Part of the NGUI stand-in: a callback kept in a list, run by Execute in list order.
using System.Collections.Generic;

public class EventDelegate
{
	public delegate void Callback();

	private readonly Callback mCallback;

	/// <summary>Run once, then removed from the list that ran it.</summary>
	public bool oneShot;

	public EventDelegate(Callback call)
	{
		mCallback = call;
	}

	private bool Execute()
	{
		if (mCallback == null) return false;
		mCallback();
		return true;
	}

	internal static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		// A callback may add to or remove from the list it is run from; each one present when
		// its turn comes runs once.
		var snapshot = list.ToArray();
		foreach (var del in snapshot)
		{
			if (del == null || !list.Contains(del)) continue;
			if (del.oneShot) list.Remove(del);
			del.Execute();
		}
	}

	public static EventDelegate Add(List<EventDelegate> list, Callback callback)
	{
		if (list == null) return null;
		foreach (var existing in list)
			if (existing != null && existing.mCallback != null && existing.mCallback.Equals(callback))
				return existing;
		var del = new EventDelegate(callback);
		list.Add(del);
		return del;
	}

	public static void Add(List<EventDelegate> list, EventDelegate ev)
	{
		if (list == null || ev == null || list.Contains(ev)) return;
		list.Add(ev);
	}

	internal static void Set(List<EventDelegate> list, EventDelegate del)
	{
		if (list == null) return;
		list.Clear();
		if (del != null) list.Add(del);
	}

	public static bool Remove(List<EventDelegate> list, Callback callback)
	{
		if (list == null) return false;
		for (var i = 0; i < list.Count; ++i)
		{
			var del = list[i];
			if (del != null && del.mCallback != null && del.mCallback.Equals(callback))
			{
				list.RemoveAt(i);
				return true;
			}
		}
		return false;
	}
}
