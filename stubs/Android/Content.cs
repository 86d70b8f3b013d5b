// Stand-in for Android.Content of Mono.Android: a context and intents with string extras.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Android.Content
{
    public class Context
    {
    }

    public class Intent
    {
        readonly Dictionary<string, string> extras = new Dictionary<string, string>();

        public Intent(Context packageContext, Type type) { Component = type; }

        /// <summary>The activity class the intent starts.</summary>
        public Type Component { get; }

        public Intent PutExtra(string name, string value)
        {
            extras[name] = value;
            return this;
        }

        public string GetStringExtra(string name) => extras.TryGetValue(name, out var value) ? value : null;

        public override string ToString() =>
            "Intent { cmp=" + Component?.Name + (extras.Count > 0 ? " (has extras: " + string.Join(", ", extras.Keys) + ")" : "") + " }";
    }
}
