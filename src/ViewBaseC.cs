/*
 * Runs a queue of space-separated text commands, called cues, on a MonoBehaviour. Callers add cues
 * and start execution with an optional completion callback; Update then processes cues each frame
 * while execution is on and isStandBy is true. Built-in tags handle stopping, timed waits, a pause
 * released by WaitReleaser, and modal input locking. Any other tag goes to the subclass's
 * OnExecCue and raises a call counter that holds the queue until it is decremented. When the queue
 * empties, the callback runs and the state returns to StandBy.
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;

/// <summary>
/// コルーチン待機クラス
/// </summary>
public abstract class ViewBaseC : ComponentsBase
{
    public enum ViewStatus { StandBy = 0, Processing, Wait }

    private ViewStatus m_isState;
    public ViewStatus isState { get { return m_isState; } }


    private Queue<string> m_cueList;
    public Queue<string> cueList
    {
        get
        {
            if (m_cueList == null) m_cueList = new Queue<string>();
            return m_cueList;
        }
    }

    private bool m_isCueExec = false;
    public bool isCueExec { get { return m_isCueExec; } }

    private bool m_isStandBy = true;
    public bool isStandBy { get { return m_isStandBy; } set { m_isStandBy = value; } }

    protected List<Coroutine> CoroutineList = new List<Coroutine>();

    protected IEnumerator nowCoroutine;

    void Awake()
    {
    }

    void Start()
    {
    }

    void Update()
    {

        // Setting isStandBy to false suspends cue processing without losing the queue.
        if (m_isCueExec && m_isStandBy) {
            ExecCueUpdate();
        }
    }

    void FixedUpdate()
    {
    }

    //呼び出し制限
    [System.Obsolete("Update()を使ってください")]
    protected virtual void UpdateView() { }

    public abstract void OnExecCue(string[] tag);

    public abstract void SetInitialize(object obj);

    public abstract void DrawUpdate();

    public void SetInitialize()
    {
        SetInitialize(null);
    }

    //Actionをリセット
    public void ResetCue()
    {
        // Clears the queue, the execution flag and both counters, but leaves the callback, the
        // state and the pause flag as they are.
        Debug.Log("ViewBase.ResetCue");
        cueList.Clear();
        m_isCueExec = false;
        m_waitCounter = 0;
        m_callCounter = 0;
    }

    public void AddCue(string s)
    {
        Debug.Log("ViewBase.AddCue= " + s);
        cueList.Enqueue(s);
    }

    public void AddCue(string[] str)
    {
        foreach (var s in str) AddCue(s);
    }

    public UnityAction callback;
    public void ExecCue(UnityAction cb)
    {
        Debug.Log("ViewBase.ExecCue= " + cb);
        // Nothing runs immediately: the next Update starts processing, and a later call replaces
        // the stored callback.
        callback = cb;
        m_isCueExec = true;
    }
    public void ExecCue()
    {
        ExecCue(null);
    }

    public void ResetCoroutineList()
    {
        // Stops only the tracked handles; coroutines started directly with StartCoroutine keep
        // running.
        foreach (var c in CoroutineList) {
            StopCoroutine(c);
        }
        CoroutineList.Clear();
    }

    // Useful method to encapsulate coroutines started by this one.
    // Store them in a list so this routine can control them.
    public void AddCoroutineList(IEnumerator c)
    {
        CoroutineList.Add(StartCoroutine(c));
    }

    public void ExecCueStop()
    {
        // Stops every coroutine on this behaviour, completes all DOTween tweens globally, and
        // empties the queue without invoking the callback.
        StopAllCoroutines();
        DOTween.CompleteAll();
        CoroutineList.Clear();
        ResetCue();
    }

    protected void ExecCueStopEnd()
    {
        Debug.Log("ViewBase." + this.gameObject.name + ".ExecCueUpdate.End= " + callback);
        // ResetCue runs before the callback, so cues the callback queues and starts are kept; the
        // state is still set to StandBy after the callback returns.
        m_isCueExec = false;
        ResetCue();
        if (callback != null) {
            callback();
        }
        m_isState = ViewStatus.StandBy;
    }

    public void ExecStop()
    {
        StopAllCoroutines();
    }

    protected string[] GetParse(string s)
    {
        // Splits on single spaces into a fixed array of 20 slots, and unused slots stay null so
        // tag[1] can be tested with IsNullOrEmpty. For example, "wait 1.5" gives "wait", "1.5",
        // then nulls. More than 20 words throws IndexOutOfRangeException.
        string[] spt = s.Split(' ');
        string[] ret = new string[20];
        for (int i = 0; i < spt.Length; i++) {
            if (spt[i] != null) ret[i] = spt[i].Trim();
        }
        return ret;
    }
    protected bool TagCheck(string[] s, string d)
    {
        // Compares only the first word, so s[0] must not be null.
        return s[0].Equals(d);
    }

    private int m_callCounter = 0;
    private float m_waitCounter = 0;


    protected int OnSubCounter()
    {
        // Returns the count before decrementing: 1 returns 1 and leaves 0, which lets the queue
        // continue. There is no floor, and any value of zero or less lets cues run.
        return m_callCounter--;
    }
    protected int EndSynchronized()
    {
        Debug.Log("EndSynchronized= " + m_callCounter);
        return m_callCounter--;
    }

    public void WaitReleaser()
    {
        // Releases only a wait started by waitunlock. It zeroes the timer, including the -1 pause
        // value, and the call counter.
        if (m_isState == ViewStatus.Wait && m_isWait) {
            m_isWait = false;
            m_waitCounter = 0.0f;
            m_callCounter = 0;
        }
    }


    /// <summary>
    /// Coroutine form of the cue loop. It idles while the time scale is zero, and a positive wait
    /// is consumed by a single WaitForSecondsSkip, after which processing continues in the same
    /// pass.
    /// </summary>
    bool startExecCueUpdateLoop = false;
    private IEnumerator ExecCueUpdateLoop()
    {
        if (m_isCueExec && m_isStandBy) {
            ExecCueUpdate();
        }

        startExecCueUpdateLoop = true;
        while (startExecCueUpdateLoop)
        {
            if (Time.timeScale == 0.0f) {
                yield return null;
                continue;
            }
            if (m_isCueExec && m_isStandBy)
            {
                if (m_callCounter > 0) { yield return null; continue; }
                if (m_waitCounter == -1) { yield return null; continue; }

                if (m_waitCounter > 0)
                {
                    yield return new WaitForSecondsSkip(m_waitCounter);
                } else if (cueList.Count == 0) {
                    ExecCueStopEnd();
                    yield return null; 
                    continue;
                }

                Debug.Log("ViewBase." + this.gameObject.name + ".ExecCueUpdate= " + cueList.Count);

                m_isState = ViewStatus.Processing;
                ResetCoroutineList();
                m_callCounter = 0;
                m_waitCounter = 0;

                while (cueList.Count > 0)
                {
                    // Yields one frame after each control tag, and the inner loop keeps dequeuing
                    // until the queue is empty.
                    if (ExecTagPrimitive(cueList))
                    {
                        yield return null;
                    }
                }
            }

            yield return null;
        }
    }

    protected void ExecCueUpdate()
    {
        // Checks are made in order: outstanding subclass calls, the -1 pause, a running timer, and
        // finally an empty queue, which ends execution. For example, a timer of 0.5 at 60 fps
        // counts down by deltaTime and is clamped at zero after about 30 frames.
        if (m_callCounter > 0) return;
        if (m_waitCounter == -1) return;

        if (m_waitCounter > 0)
        {
            m_waitCounter -= Time.deltaTime;
            if (m_waitCounter < 0) m_waitCounter = 0;
            return;
        }
        else if (cueList.Count == 0)
        {
            ExecCueStopEnd();
            return;
        }
        Debug.Log("ViewBase." + this.gameObject.name + ".ExecCueUpdate= " + cueList.Count);

        m_isState = ViewStatus.Processing;
        ResetCoroutineList();
        m_callCounter = 0;
        m_waitCounter = 0;

        // Dequeues until a control tag returns true. Subclass tags return false, so consecutive
        // ones run in the same frame, each raising m_callCounter, and the next frame is held until
        // the subclass decrements it.
        while (cueList.Count > 0)
        {
            if (ExecTagPrimitive(cueList)) return;
        }
    }

    private bool m_isWait;

    virtual protected bool ExecTagPrimitive(Queue<string> cl)
    {
        string[] tag = GetParse(cl.Dequeue());
        Debug.Log("ViewBase." + this.gameObject.name + ".ExecCueUpdate.tag= " + tag[0]);
        switch (tag[0])
        {
            case "stop":
                ExecCueStopEnd();
                return true;
            case "wait":
                // A wait with no number leaves the timer unchanged, which is zero after the setup
                // above, and only sets the state to Wait.
                if (!string.IsNullOrEmpty(tag[1]))
                {
                    m_waitCounter = float.Parse(tag[1], CultureInfo.InvariantCulture);
                }
                m_isState = ViewStatus.Wait;
                Debug.Log("ViewBase.waitTime= " + m_callCounter.ToString() + " time= " + m_waitCounter.ToString());
                return true;
            case "waitunlock":
                if (!string.IsNullOrEmpty(tag[1]))
                {
                    // "waitunlock pause" sets -1, which halts the queue until WaitReleaser; a
                    // number instead sets a timer that WaitReleaser can cut short.
                    if (tag[1] == "pause")
                    { 
                        m_waitCounter = -1;
                    }
                    else
                    {
                        m_waitCounter = float.Parse(tag[1], CultureInfo.InvariantCulture);
                    }
                }
                m_isWait = true;
                m_isState = ViewStatus.Wait;
                Debug.Log("ViewBase.waitTime= " + m_callCounter.ToString() + " time= " + m_waitCounter.ToString());

                return true;
            case "waitTime":
                // waitTime needs a number, and float.Parse throws on null or non-numeric input.
                m_waitCounter = float.Parse(tag[1], CultureInfo.InvariantCulture);
                m_isState = ViewStatus.Wait;
                Debug.Log("ViewBase.waitTime= " + m_callCounter.ToString() + " time= " + m_waitCounter.ToString());
                return true;
            case "Lock":
                // Lock passes false, and unLock passes true along with the second word, to the
                // modal controller.
                CoreModalControl.Instance.SetLock(false);
                return true;
            case "unLock":
                CoreModalControl.Instance.setLock(true, tag[1]);
                return true;
            default:
                // Unknown tags go to the subclass and count as one outstanding call, which is
                // cleared through OnSubCounter, EndSynchronized or WaitReleaser.
                OnExecCue(tag);
                m_callCounter++;
                return false;
        }
    }
}
