/*
 * Drives the two cue runners, ViewCueBase and ViewBaseC, through queues of tags on the engine
 * clock and checks which tags reach OnExecCue and when. In these tests the built-in tags (wait,
 * pause, waitTag, lock, unlock, stop and their ViewBaseC forms) are not recorded, so the
 * concatenated tag list shows how far a queue has run after each EngineHost.Run. ViewCueBase is
 * stepped by the helper's Update calling UpdateCall, while ViewBaseC steps itself and holds each
 * custom tag until EndSynchronized. The completion callback count shows when ExecCue has ended.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CueTests
{
	/// <summary>A cue view that runs its queue each frame and records the tags it is given (test helper).</summary>
	public class CueView : ViewCueBase
	{
		/// <summary>
		/// Keeps only the first word of each tag that reaches OnExecCue.
		/// </summary>
		public List<string> tags = new List<string>();
		void Update() { UpdateCall(); }
		public override void OnExecCue(string[] tag)
		{
			tags.Add(tag[0]);
			// A "co" tag starts a one-second realtime coroutine through
			// StartCoroutineSynchronized; the test expects the queue to wait for it before the
			// next tag.
			if (tag[0] == "co") StartCoroutineSynchronized(Wait());
		}
		IEnumerator Wait() { yield return new WaitForSecondsRealtime(1f); }
		public override void SetInitialize(object obj) { }
		public override void DrawUpdate() { }
	}

	/// <summary>A ViewBaseC that records its tags and ends a custom tag on request (test helper).</summary>
	public class CView : ViewBaseC
	{
		public List<string> tags = new List<string>();
		public override void OnExecCue(string[] tag) { tags.Add(tag[0]); }
		public void Done() { EndSynchronized(); }
		public override void SetInitialize(object obj) { }
		public override void DrawUpdate() { }
	}

	/// <summary>
	/// The raycaster on the object named TitleControl; it is only read after World.Play, and the
	/// lock and unlock tags switch its enabled flag.
	/// </summary>
	static GraphicRaycaster TitleInput => GameObject.Find("TitleControl").GetComponent<GraphicRaycaster>();

	[Fact]
	public void ViewCueBaseRunsItsTagsInOrderWithItsWaits()
	{
		World.Play();
		var view = new GameObject("Cue").AddComponent<CueView>();
		int calls = 0;
		// Expected trace: at 0.5 s only "a" has run; by 1.1 s the one-second wait is over and "b"
		// runs; "pause -1" then holds until WaitReleaser, "waitTag" until EndTagSynchronized, and
		// "co" until its coroutine ends.
		view.AddCue(new[] { "a", "wait 1", "b", "pause -1", "c", "waitTag", "d", "co", "wait 0.1", "e", "lock" });
		view.StartTagSynchronized();
		view.ExecCue(() => calls++);
		EngineHost.Run(0.5f);
		Assert.Equal("a", string.Concat(view.tags));
		EngineHost.Run(0.6f);
		Assert.Equal("ab", string.Concat(view.tags));
		EngineHost.Run(1f);
		Assert.Equal("ab", string.Concat(view.tags));
		view.WaitReleaser();
		EngineHost.Run(0.5f);
		Assert.Equal("abc", string.Concat(view.tags));
		view.EndTagSynchronized();
		EngineHost.Run(0.5f);
		Assert.Equal("abcdco", string.Concat(view.tags));
		// 0.8 s after "co" its one-second coroutine still runs, so "e" is not reached and the
		// title input is still on.
		EngineHost.Run(0.3f);
		Assert.Equal("abcdco", string.Concat(view.tags));
		Assert.True(TitleInput.enabled);
		// At 1.3 s both the coroutine (1 s) and "wait 0.1" are over, so "e" runs and the bare
		// "lock" turns the title input off.
		EngineHost.Run(0.5f);
		Assert.Equal("abcdcoe", string.Concat(view.tags));
		Assert.False(TitleInput.enabled);
		EngineHost.Run(0.1f);
		Assert.False(view.isCueExec);
		Assert.Equal(1, calls);

		// "stop" ends the queue early: the callback fires and "f" never runs.
		view.AddCue(new[] { "unlock TitleControl", "stop", "f" });
		view.ExecCue(() => calls++);
		EngineHost.Run(0.1f);
		Assert.True(TitleInput.enabled);
		Assert.Equal(2, calls);
		Assert.DoesNotContain("f", view.tags);
	}

	[Fact]
	public void ViewCueBaseEndsAtOnceOnAnEmptyQueue()
	{
		World.Fresh();
		var view = new GameObject("Cue").AddComponent<CueView>();
		int calls = 0;
		// With nothing queued, one frame is enough to end and call the callback once.
		view.ExecCue(() => calls++);
		EngineHost.Frame();
		Assert.Equal(1, calls);
		Assert.False(view.isCueExec);

		// A new queue started from inside the completion callback still runs: "z" is recorded and
		// the second callback raises calls to 2.
		view.ExecCue(() => { view.AddCue("z"); view.ExecCue(() => calls++); });
		EngineHost.Run(0.1f);
		Assert.Equal(("z", 2), (view.tags.Last(), calls));
	}

	[Fact]
	public void ViewBaseCRunsItsTagsByItsOwnUpdate()
	{
		World.Play();
		var view = new GameObject("C").AddComponent<CView>();
		int calls = 0;
		// Each custom tag here waits for Done; the test expects "c" 0.6 s after "waitunlock 0.5",
		// "d" only after WaitReleaser for "waitunlock pause", and "waitTime 0.5" to wait half a
		// second.
		view.AddCue(new[] { "a", "wait 1", "b", "waitunlock 0.5", "c", "waitunlock pause", "d", "waitTime 0.5", "Lock", "x", "e" });
		view.ExecCue(() => calls++);
		EngineHost.Frame();
		// "a" ran on the first frame; Done releases it so the one-second wait can start.
		view.Done();
		EngineHost.Run(0.9f);
		Assert.Equal("a", string.Concat(view.tags));
		EngineHost.Run(0.2f);
		Assert.Equal("ab", string.Concat(view.tags));
		view.Done();
		EngineHost.Run(0.6f);
		Assert.Equal("abc", string.Concat(view.tags));
		view.Done();
		EngineHost.Run(1f);
		Assert.Equal("abc", string.Concat(view.tags));
		view.WaitReleaser();
		EngineHost.Run(1f);
		Assert.Equal("abcd", string.Concat(view.tags));
		Assert.True(TitleInput.enabled);
		view.Done();
		EngineHost.Run(0.6f);
		Assert.False(TitleInput.enabled);
		// After "Lock" turns the title input off, both "x" and "e" are recorded within this run,
		// and two more Done calls, each followed by a frame, are needed before the callback fires.
		Assert.Equal("abcdxe", string.Concat(view.tags));
		view.Done();
		EngineHost.Frame();
		Assert.Equal(0, calls);
		view.Done();
		EngineHost.Frame();
		Assert.Equal(1, calls);

		view.AddCue(new[] { "unLock TitleControl", "stop", "f" });
		view.ExecCue(() => calls++);
		EngineHost.Run(0.1f);
		Assert.True(TitleInput.enabled);
		Assert.Equal(2, calls);

		view.AddCue(new[] { "wait 1", "g" });
		view.ExecCue(() => calls++);
		EngineHost.Frame();
		// ExecCueStop during the wait drops the rest of the queue without calling the callback,
		// unlike the "stop" tag.
		view.ExecCueStop();
		EngineHost.Run(1.5f);
		Assert.False(view.isCueExec);
		Assert.DoesNotContain("g", view.tags);
		Assert.Equal(2, calls);

		// As with ViewCueBase, a queue started from the completion callback runs; here "h" still
		// waits for Done before the callback.
		view.ExecCue(() => { view.AddCue("h"); view.ExecCue(() => calls++); });
		EngineHost.Run(0.1f);
		view.Done();
		EngineHost.Run(0.1f);
		Assert.Equal(("h", 3), (view.tags.Last(), calls));
	}
}
