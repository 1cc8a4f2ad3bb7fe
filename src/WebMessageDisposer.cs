/*
 * Callbacks from any thread are queued by Add under a lock on the queue, and update drains them
 * first-in first-out on whichever thread calls it.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Hands finished web replies over to the main thread: MainManager.Update runs them in order.
/// </summary>
public class WebMessageDisposer
{
    static WebMessageDisposer instance;
    readonly Queue<Action> messages = new Queue<Action>();

    public static WebMessageDisposer getInstance()
    {
        if (instance == null)
            instance = new WebMessageDisposer();
        return instance;
    }

    public void Add(Action message)
    {
        lock (messages)
            messages.Enqueue(message);
    }

    public void update()
    {
        while (true)
        {
            Action message;
            lock (messages)
            {
                if (messages.Count == 0)
                    return;
                message = messages.Dequeue();
            }
            // This runs outside the lock so other threads can keep adding. Callbacks added
            // meanwhile run in this same pass, and a callback that throws leaves the rest queued
            // for the next update.
            message();
        }
    }
}
