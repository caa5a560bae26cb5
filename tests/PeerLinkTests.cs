/*
 * Checks MultipeerController against the recorded Android calls in AndroidJavaObject.calls.
 * BeginSession binds the native manager and begins a session, and device data, sent as JSON with
 * base64 bytes, reaches the receiver passed in. A second BeginSession ends and unbinds the first
 * session, yet leaves the new one bound. EndSession then unbinds and clears initialized.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NUnit.Framework;
using UnityEngine;

/// <summary>The Bluetooth peer link and its session messages.</summary>
[TestFixture]
public class PeerLinkTests : SceneTest
{
    /// <summary>
    /// Prefix of every recorded call on the native manager's singleton.
    /// </summary>
    const string Manager = "MultipeerManager.getInstance";

    /// <summary>The caller's side of the link: keeps the data it is handed.</summary>
    class Receiver : IMultipeerDelegater
    {
        public readonly List<string> received = new List<string>();
        public void OnConnectFailed(string peerID) { }
        public void OnPeerAvailable(string peerID) { }
        public void OnPeerConnected(string peerID) { }
        public void OnPeerConnecting(string peerID) { }
        public void OnPeerDisconnected(string peerID) { }
        public void OnPeerUnavailable(string peerID) { }
        public void OnReceiveRequest(string peerID) { }
        public void ReceiveBTDialogResult(string resultCode) { }
        /// <summary>
        /// Stores each message as peer id, a colon and the bytes joined by commas: peer1 with 1, 2,
        /// 3 gives "peer1:1,2,3".
        /// </summary>
        public void OnReceiveData(string peerID, byte[] data) { received.Add(peerID + ":" + string.Join(",", data)); }
    }

    /// <summary>
    /// Matches the prefix, a dot, the method and an open paren. The dot before the name keeps
    /// Calls("bind") from counting unbind calls.
    /// </summary>
    static int Calls(string method) { return AndroidJavaObject.calls.Count(c => c.Contains(Manager + "." + method + "(")); }

    /// <summary>The device hands the link a message from a peer.</summary>
    static void DeviceSends(string peerID, byte[] data)
    {
        // Device messages reach the object named MultipeerController__ as JSON with the peer id
        // and the bytes in base64.
        GameObject.Find("MultipeerController__").SendMessage("OnReceiveData", "{\"peerID\":\"" + peerID + "\",\"data\":\"" + Convert.ToBase64String(data) + "\"}");
    }

    [Test]
    public void SessionBindsHandsOnDataAndASecondSessionReplacesTheFirst()
    {
        var first = new Receiver();
        MultipeerController.BeginSession(true, "Host", "run", first);
        Assert.That(AndroidJavaObject.calls, Has.Some.EndsWith(Manager + ".bind(True, Host, run)"));
        Assert.That(Calls("beginSession"), Is.EqualTo(1));
        DeviceSends("peer1", new byte[] { 1, 2, 3 });
        Assert.That(first.received, Is.EqualTo(new[] { "peer1:1,2,3" }));

        var second = new Receiver();
        MultipeerController.BeginSession(false, "Guest", "run", second);
        EngineLoop.Step();
        Assert.That(MultipeerController.initialized);
        Assert.That(Calls("bind"), Is.EqualTo(2));
        Assert.That(Calls("unbind"), Is.EqualTo(1), "the old session's end leaves the new one bound");
        DeviceSends("peer2", new byte[] { 9 });
        Assert.That(second.received, Is.EqualTo(new[] { "peer2:9" }));
        // The first receiver keeps its single message: data after the switch goes only to the new
        // receiver.
        Assert.That(first.received.Count, Is.EqualTo(1));

        MultipeerController.EndSession();
        EngineLoop.Step();
        // endSession ran twice, once for the replaced session and once here.
        Assert.That(Calls("endSession"), Is.EqualTo(2));
        Assert.That(Calls("unbind"), Is.EqualTo(2));
        Assert.That(MultipeerController.initialized, Is.False);
    }
}
