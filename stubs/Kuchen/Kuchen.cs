// Replacement for the Kuchen pub/sub library: topics published by name reach the subscriptions of
// live owners (a MonoBehaviour or a GameObject); a subscription ends when its owner is destroyed.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Kuchen
{
    /// <summary>One owner's handler for one or more topics.</summary>
    public class SubscribeEvent : ISubscribeEvent
    {
        readonly List<string> topics;
        readonly Action<object[]> handler;
        internal readonly UnityEngine.Object owner;

        public SubscribeEvent(UnityEngine.Object owner, string[] topics, Action<object[]> handler)
        {
            this.owner = owner; this.topics = topics.ToList(); this.handler = handler;
        }
        public bool Muting { get; set; }
        public string[] Topics { get { return topics.ToArray(); } }
        public Action PostHook { get; set; }
        public void Call(string topic, object[] args)
        {
            handler(args);
            if (PostHook != null) PostHook();
        }
        public bool RemoveTopic(string topic) { return topics.Remove(topic); }
        public override string ToString() { return "SubscribeEvent(" + string.Join(",", topics) + ")"; }
    }

    /// <summary>The topic registry.</summary>
    public static class Publisher
    {
        static readonly List<SubscribeEvent> subscriptions = new List<SubscribeEvent>();

        internal static ISubscribeEvent Add(UnityEngine.Object owner, string topic, Action<object[]> handler)
        {
            var sub = new SubscribeEvent(owner, new[] { topic }, handler);
            subscriptions.Add(sub);
            return sub;
        }
        internal static void Remove(ISubscribeEvent sub) { subscriptions.Remove(sub as SubscribeEvent); }
        internal static IEnumerable<SubscribeEvent> Of(UnityEngine.Object owner, string topic)
        {
            return subscriptions.Where(s => ReferenceEquals(s.owner, owner) && s.Topics.Contains(topic)).ToList();
        }

        /// <summary>Calls every unmuted subscription of a live owner for the topic.</summary>
        public static void Publish(string topic, params object[] args)
        {
            subscriptions.RemoveAll(s => !s.owner);
            foreach (SubscribeEvent s in subscriptions.Where(s => s.Topics.Contains(topic)).ToList())
                if (!s.Muting && s.owner && subscriptions.Contains(s)) s.Call(topic, args);
        }

        /// <summary>Drops every subscription: a fresh start for the host's part.</summary>
        public static void Clear() { subscriptions.Clear(); }

        internal static T Arg<T>(object[] args, int i) { return args != null && args.Length > i && args[i] != null ? (T)args[i] : default(T); }
    }

    public static class SubscribeEventOnce
    {
        /// <summary>Ends the subscription after its first call.</summary>
        public static ISubscribeEvent Once(this ISubscribeEvent sub)
        {
            Action before = sub.PostHook;
            sub.PostHook = () => { if (before != null) before(); Publisher.Remove(sub); };
            return sub;
        }
    }

    /// <summary>Waits for a topic; a timeout of 0 or less waits without limit.</summary>
    public class WaitForMessageInstruction : CustomYieldInstruction
    {
        readonly float until;
        bool received;
        readonly ISubscribeEvent sub;
        public WaitForMessageInstruction(UnityEngine.Object owner, string topic, float timeout)
        {
            until = timeout > 0 ? Time.time + timeout : float.MaxValue;
            sub = Publisher.Add(owner, topic, a => received = true).Once();
        }
        public override bool keepWaiting
        {
            get
            {
                if (received) return false;
                if (Time.time < until) return true;
                Publisher.Remove(sub);
                return false;
            }
        }
    }

    /// <summary>The calls on a MonoBehaviour or a GameObject.</summary>
    public static class KuchenExtensions
    {
        public static ISubscribeEvent Subscribe(this MonoBehaviour self, string topic, Action callback) { return Publisher.Add(self, topic, a => callback()); }
        public static ISubscribeEvent Subscribe<T>(this MonoBehaviour self, string topic, Action<T> callback) { return Publisher.Add(self, topic, a => callback(Publisher.Arg<T>(a, 0))); }
        public static ISubscribeEvent Subscribe<T1, T2>(this MonoBehaviour self, string topic, Action<T1, T2> callback) { return Publisher.Add(self, topic, a => callback(Publisher.Arg<T1>(a, 0), Publisher.Arg<T2>(a, 1))); }
        public static ISubscribeEvent SubscribeAndStartCoroutine<T>(this MonoBehaviour self, string topic, Func<T, IEnumerator> callback) { return Publisher.Add(self, topic, a => self.StartCoroutine(callback(Publisher.Arg<T>(a, 0)))); }
        public static ISubscribeEvent SubscribeAndStartCoroutine<T1, T2>(this MonoBehaviour self, string topic, Func<T1, T2, IEnumerator> callback) { return Publisher.Add(self, topic, a => self.StartCoroutine(callback(Publisher.Arg<T1>(a, 0), Publisher.Arg<T2>(a, 1)))); }
        public static void Unsubscribe(this MonoBehaviour self, string topic) { Unsubscribe((UnityEngine.Object)self, topic); }
        public static void Mute(this MonoBehaviour self, string topic) { SetMute(self, topic, true); }
        public static void Unmute(this MonoBehaviour self, string topic) { SetMute(self, topic, false); }
        public static void Publish(this MonoBehaviour self, string topic) { Publisher.Publish(topic); }
        public static void Publish<T>(this MonoBehaviour self, string topic, T arg) { Publisher.Publish(topic, arg); }
        public static void Publish<T1, T2>(this MonoBehaviour self, string topic, T1 arg1, T2 arg2) { Publisher.Publish(topic, arg1, arg2); }
        public static CustomYieldInstruction WaitForMessage(this MonoBehaviour self, string topic, float timeout = 0f) { return new WaitForMessageInstruction(self, topic, timeout); }

        public static ISubscribeEvent Subscribe(this GameObject self, string topic, Action callback) { return Publisher.Add(self, topic, a => callback()); }
        public static ISubscribeEvent Subscribe<T>(this GameObject self, string topic, Action<T> callback) { return Publisher.Add(self, topic, a => callback(Publisher.Arg<T>(a, 0))); }
        public static void Publish(this GameObject self, string topic) { Publisher.Publish(topic); }
        public static void Publish<T>(this GameObject self, string topic, T arg) { Publisher.Publish(topic, arg); }
        public static void Publish<T1, T2>(this GameObject self, string topic, T1 arg1, T2 arg2) { Publisher.Publish(topic, arg1, arg2); }

        static void Unsubscribe(UnityEngine.Object owner, string topic)
        {
            foreach (SubscribeEvent s in Publisher.Of(owner, topic)) { s.RemoveTopic(topic); if (s.Topics.Length == 0) Publisher.Remove(s); }
        }
        static void SetMute(UnityEngine.Object owner, string topic, bool mute) { foreach (SubscribeEvent s in Publisher.Of(owner, topic)) s.Muting = mute; }
    }
}
