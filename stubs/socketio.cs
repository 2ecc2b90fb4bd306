// Stand-in for the SocketIO asset: no network; the host hands in each server event as a line of text.
using System;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

namespace SocketIO
{
    public class JSONObject(JsonElement element)
    {
        public JSONObject this[string key] => element.TryGetProperty(key, out var child) ? new JSONObject(child) : null;
        public string str => element.GetString();
        public override string ToString() => element.GetRawText();
    }

    public class SocketIOEvent
    {
        public JSONObject data;
    }

    public class SocketIOComponent : MonoBehaviour
    {
        readonly Dictionary<string, Action<SocketIOEvent>> handlers = new();

        public void On(string name, Action<SocketIOEvent> callback) => handlers[name] = handlers.GetValueOrDefault(name) + callback;

        public void Receive(string line)
        {
            var space = line.IndexOf(' ');
            var data = new JSONObject(JsonDocument.Parse(line[(space + 1)..]).RootElement);
            handlers.GetValueOrDefault(line[..space])?.Invoke(new SocketIOEvent { data = data });
        }
    }
}
