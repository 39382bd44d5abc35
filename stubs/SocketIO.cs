// Stand-in for the Unity socket.io client (SocketIOComponent): it does the real work through the
// SocketIOClient package and hands received events to their handlers in Update, on the loop's thread.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Text.Json;
using Newtonsoft.Json;
using UnityEngine;

namespace SocketIO
{
    public class JSONObject
    {
        private readonly Dictionary<string, object> fields = new Dictionary<string, object>();
        private readonly string json;

        public JSONObject() { }
        public JSONObject(string json) { this.json = json; }

        /// <summary>
        /// Only string, int and bool fields are taken, where the library's JSONObject also adds
        /// floats and nested objects.
        /// </summary>
        public void AddField(string name, string value) => fields[name] = value;
        public void AddField(string name, int value) => fields[name] = value;
        public void AddField(string name, bool value) => fields[name] = value;
        internal object Value => json == null ? fields : JsonDocument.Parse(json).RootElement;
        public override string ToString() => json ?? JsonConvert.SerializeObject(fields);
    }

    public class SocketIOEvent
    {
        public string name { get; }
        public JSONObject data { get; }
        public SocketIOEvent(string name, JSONObject data) { this.name = name; this.data = data; }
        public override string ToString() => $"[SocketIOEvent: name={name}, data={data}]";
    }

    public class SocketIOComponent : MonoBehaviour
    {
        public string url = "ws://127.0.0.1:8000/socket.io/?EIO=4&transport=websocket";
        private SocketIOClient.SocketIO client;
        private readonly Dictionary<string, List<Action<SocketIOEvent>>> handlers = new Dictionary<string, List<Action<SocketIOEvent>>>();
        private readonly ConcurrentQueue<SocketIOEvent> received = new ConcurrentQueue<SocketIOEvent>();

        public string sid => client?.Id;
        public void Start() => Connect();

        public void Connect()
        {
            var uri = new Uri(url);
            // Only the host and port of url are used and the client builds its own socket.io path,
            // where the component opens url as written.
            client = new SocketIOClient.SocketIO(new Uri($"http://{uri.Host}:{uri.Port}"));
            client.OnAny((name, context) =>
            {
                string data = "{}";
                try { data = context.GetValue<JsonElement>(0).GetRawText(); } catch (Exception) { }
                received.Enqueue(new SocketIOEvent(name, new JSONObject(data)));
                return System.Threading.Tasks.Task.CompletedTask;
            });
            System.Threading.Tasks.Task.Run(() => client.ConnectAsync()).Wait(TimeSpan.FromSeconds(5));
        }

        public void Close() => client?.DisconnectAsync();

        public void On(string ev, Action<SocketIOEvent> callback)
        {
            if (!handlers.TryGetValue(ev, out var list)) handlers[ev] = list = new List<Action<SocketIOEvent>>();
            list.Add(callback);
        }

        public void Emit(string ev) => client.EmitAsync(ev);
        public void Emit(string ev, JSONObject data) => client.EmitAsync(ev, new[] { data.Value });

        public void Update()
        {
            while (received.TryDequeue(out var e))
                if (handlers.TryGetValue(e.name, out var list))
                    foreach (var handler in list.ToArray()) handler(e);
        }
    }
}
