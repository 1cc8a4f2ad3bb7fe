/*
 * Post only queues a request. update, given each frame's elapsed time, starts the next request
 * when none is in flight. Once the running request has gone past kTimeout (10) seconds, update
 * cancels it. Send posts the body as UTF-8 JSON through one shared HttpClient. It clears sending
 * only inside the disposer action, so a new request cannot start before the previous callback's
 * turn.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading;
using LitJson;
using UnityEngine;

/// <summary>
/// JSON web requests, sent one at a time as MainManager.Update pumps the queue. The reply, or on
/// failure or timeout the request itself with "code" -1, reaches the callback on the main thread
/// through WebMessageDisposer.
/// </summary>
public class WebRequestManager
{
    class Request
    {
        public string url;
        public JsonData body;
        public Action<JsonData> callback;
    }

    const float kTimeout = 10f;
    static WebRequestManager instance;
    static readonly HttpClient client = new HttpClient();

    readonly Queue<Request> pending = new Queue<Request>();
    CancellationTokenSource sending;
    float elapsed;

    public static WebRequestManager getInstance()
    {
        if (instance == null)
            instance = new WebRequestManager();
        return instance;
    }

    public void Post(string url, JsonData body, Action<JsonData> callback)
    {
        pending.Enqueue(new Request { url = url, body = body, callback = callback });
    }

    public void update(float dt)
    {
        if (sending != null)
        {
            elapsed += dt;
            // With a dt of 0.5 the running request is cancelled on the 21st frame, when elapsed
            // reaches 10.5. sending stays set until its callback runs, so Cancel may repeat each
            // frame meanwhile.
            if (elapsed > kTimeout)
                sending.Cancel();
            return;
        }
        if (pending.Count == 0)
            return;
        sending = new CancellationTokenSource();
        elapsed = 0;
        Send(pending.Dequeue(), sending.Token);
    }

    async void Send(Request req, CancellationToken token)
    {
        JsonData reply;
        string error = null;
        try
        {
            StringContent content = new StringContent(req.body.ToJson(), Encoding.UTF8, "application/json");
            HttpResponseMessage res = await client.PostAsync(req.url, content, token);
            // A reply status outside 2xx throws here, so it is reported like a network error, with
            // code -1.
            res.EnsureSuccessStatusCode();
            reply = JsonMapper.ToObject(await res.Content.ReadAsStringAsync());
        }
        catch (Exception e)
        {
            error = e.Message;
            reply = req.body;
            reply["code"] = -1;
        }
        WebMessageDisposer.getInstance().Add(() =>
        {
            sending = null;
            if (error != null)
                Debug.LogWarning("web request failed: " + error);
            req.callback(reply);
        });
    }
}
