/*
 * Declares a topic subscription that can be muted, called with argument arrays, and pruned by
 * topic.
 */
using System;

namespace Kuchen
{
    public interface ISubscribeEvent
    {
        bool Muting { get; set; }
        string[] Topics { get; }

        void Call(string topic, object[] args);
        Action PostHook { get; set; }

        string ToString();
        bool RemoveTopic(string topic);
    }
}
