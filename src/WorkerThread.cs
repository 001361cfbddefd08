using System.Collections.Generic;
using System.Threading;
using UnityEngine;

/// <summary>
/// Worker Thread allows you to continuously run a function without framerate interrupting it.
/// </summary>
[AddComponentMenu("Scripts/Managers/Worker Thread")]
public class WorkerThread : MonoBehaviour
{
    /// <summary>
    /// Returning a value of "true" means the function will get called again the next 'sleepMilliseconds',
    /// while returning a value of "false" will make sure the function isn't called until the
    /// worker thread gets re-enabled.
    /// </summary>

    public delegate bool CallbackFunction();

    Thread mThread;
    List<CallbackFunction> mFunctions = new List<CallbackFunction>();
    List<CallbackFunction> mFinished = new List<CallbackFunction>();
    public int sleepMilliseconds = 10;

    /// <summary>
    /// Only one instance may exist; any later one logs an error and removes itself.
    /// </summary>
    static WorkerThread mInstance = null;

    void OnEnable ()
    {
        if (mInstance == null)
        {
            mInstance = this;
            mThread = new Thread(new ThreadStart(ThreadFunction));
            mThread.Start();
        }
        else
        {
            Debug.LogError("Can only have one WorkerThread!");
            Destroy(this);
        }
    }

    void OnDisable ()
    {
        if (mInstance == this)
        {
            if (mThread != null)
            {
                // Waits until the thread has ended before clearing the instance, so a later
                // instance can start its own.
                mThread.Abort();
                while (mThread.IsAlive) Thread.Sleep(1);
            }
            mThread = null;
            mInstance = null;
        }
    }

    void OnApplicationQuit ()
    {
        if (mThread != null) { mThread.Abort(); while (mThread.IsAlive) Thread.Sleep(1); }
        mThread = null;
        mFunctions.Clear();
    }

    /// <summary>
    /// Callbacks run on this background thread, not Unity's main thread. Each pass runs every
    /// callback under the instance lock, drops those returning false, then sleeps.
    /// </summary>
    void ThreadFunction ()
    {
        while (true)
        {
            if (mFunctions.Count > 0)
            {
                lock (this)
                {
                    foreach (CallbackFunction func in mFunctions)
                    {
                        if (!func())
                        {
                            mFinished.Add(func);
                        }
                    }

                    // Removal happens after the loop, because changing a list during foreach
                    // throws.
                    foreach (CallbackFunction func in mFinished)
                    {
                        mFunctions.Remove(func);
                    }

                    mFinished.Clear();
                }
            }

            Thread.Sleep(sleepMilliseconds);
        }
    }

    /// <summary>
    /// Add and Remove lock the same object as the loop, so list changes wait for a running pass to
    /// finish. Without an instance, the callback is dropped with a log message.
    /// </summary>
    public static void Add(CallbackFunction fn)
    {
        if (mInstance == null)
        {
            Debug.Log("You need to create a WorkerThread component first");
        }
        else lock (mInstance) { mInstance.mFunctions.Add(fn); }
    }

    public static void Remove(CallbackFunction fn) { if (mInstance != null) lock(mInstance) { mInstance.mFunctions.Remove(fn); } }
}
