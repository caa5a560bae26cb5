/*
 * Static front end for a peer-to-peer session. `BeginSession` ends any previous session. It then
 * creates a hidden, scene-persistent GameObject carrying this component, builds the backend, binds
 * it and starts the session. The private handler methods forward each event to the registered
 * delegater and drop it when none is set. `EndSession` and `Uninitialize` destroy the object,
 * unbind and clear all static state; `OnDestroy` does the same if the object is destroyed from
 * elsewhere.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class MultipeerController : MonoBehaviour
{
    private static IMultipeer multipeer;
    private static IMultipeerDelegater delegater;

    private static GameObject self = null;

    /// <summary>
    /// True exactly while the callback object exists; `Initialize` relies on it to skip a second
    /// setup.
    /// </summary>
    public static bool initialized
    {
        get { return self != null; }
    }

    public static string BeginSession(bool asServer, string displayName, string serviceTag, IMultipeerDelegater delegater)
    {
        // Ending first makes every call rebind with the new arguments and delegater; otherwise
        // `Initialize` would return early and keep the old ones.
        EndSession();
        Initialize(asServer, displayName, serviceTag, delegater);
        if (multipeer == null)
            return null;
        return multipeer.BeginSession();
    }

    public static void EndSession()
    {
        if (multipeer == null)
            return;
        multipeer.EndSession();
        Uninitialize();
    }

    public static void ConnectRequest(string peerID)
    {
        if (multipeer == null)
            return;
        multipeer.ConnectRequest(peerID);
    }

    public static void ConnectAccept(string peerID)
    {
        if (multipeer == null)
            return;
        multipeer.ConnectAccept(peerID);
    }

    public static void ConnectDeny(string peerID)
    {
        if (multipeer == null)
            return;
        multipeer.ConnectDeny(peerID);
    }

    public static void SetSessionAvailable(bool isAvailable)
    {
        if (multipeer == null)
            return;
        multipeer.SetSessionAvailable(isAvailable);
    }

    public static string GetPeerName(string peerID)
    {
        // Returns null when no session exists, while the backend returns an empty string when its
        // Java instance is missing, so callers can see either.
        if (multipeer == null)
            return null;
        return multipeer.GetPeerName(peerID);
    }

    public static void SendData(byte[] data)
    {
        if (multipeer == null)
            return;
        // Bytes are Base64-encoded because the backend takes a string. An empty array becomes an
        // empty string, which the backend drops. A null array throws `ArgumentNullException`.
        multipeer.SendData(Convert.ToBase64String(data));
    }

    private void OnDestroy()
    {
        // An object replaced by a later BeginSession leaves the new session alone.
        if (self != gameObject)
            return;
        // Clearing `self` first makes `Uninitialize` skip `Destroy` on the object already being
        // destroyed.
        self = null;
        Uninitialize();
    }

    private void OnConnectFailed(string peerID)
    {
        if (delegater == null)
            return;
        delegater.OnConnectFailed(peerID);
    }

    private void OnPeerAvailable(string peerID)
    {
        if (delegater == null)
            return;
        delegater.OnPeerAvailable(peerID);
    }

    private void OnPeerConnected(string peerID)
    {
        if (delegater == null)
            return;
        delegater.OnPeerConnected(peerID);
    }

    private void OnPeerConnecting(string peerID)
    {
        if (delegater == null)
            return;
        delegater.OnPeerConnecting(peerID);
    }

    private void OnPeerDisconnected(string peerID)
    {
        if (delegater == null)
            return;
        delegater.OnPeerDisconnected(peerID);
    }

    private void OnPeerUnavailable(string peerID)
    {
        if (delegater == null)
            return;
        delegater.OnPeerUnavailable(peerID);
    }

    private void OnReceiveData(string jsonString)
    {
        if (delegater == null)
            return;
        // Expects an object with string fields `peerID` and `data`, where `data` is Base64. For
        // example, peerID "p1" with data "AQI=" gives peer p1 and bytes 1, 2. A missing key throws
        // `KeyNotFoundException`, and invalid Base64 throws `FormatException`.
        var data = (Dictionary<string, object>)Conversion.Json.Decode(jsonString);
        var peerId = (string)data["peerID"];
        var decoded = Convert.FromBase64String((string)data["data"]);
        delegater.OnReceiveData(peerId, decoded);
    }

    private void OnReceiveRequest(string peerID)
    {
        if (delegater == null)
            return;
        delegater.OnReceiveRequest(peerID);
    }

    private void ReceiveBTDialogResult(string resultCode)
    {
        if (delegater == null)
            return;
        delegater.ReceiveBTDialogResult(resultCode);
    }

    private static void Initialize(bool asServer, string displayName, string serviceTag, IMultipeerDelegater delegater)
    {
        if (initialized)
            return;

        // The delegater is stored before binding so events arriving right after `Bind` find a
        // receiver.
        MultipeerController.delegater = delegater;
        self = new GameObject("MultipeerController__");
        self.AddComponent<MultipeerController>();
        // Keeps the callback object, and so the session, alive across scene loads.
        DontDestroyOnLoad(self);
        // `Create` returns the Android backend with no platform check.
        multipeer = Create();
        Bind(asServer, displayName, serviceTag);
    }

    private static void Uninitialize()
    {
        // Destroy is deferred to frame end; by then self no longer holds the destroyed object, so
        // its OnDestroy leaves the session alone.
        if (self)
            Destroy(self);
        // `Unbind` runs before `multipeer` is cleared because it reaches the backend through that
        // field; in the other order the Java session would stay bound.
        Unbind();
        self = null;
        multipeer = null;
        delegater = null;
    }

    private static IMultipeer Create()
    {
        return new MultipeerANDROID();
    }

    private static void Bind(bool asServer, string displayName, string serviceTag)
    {
        if (multipeer == null)
            return;
        multipeer.Bind(asServer, displayName, serviceTag);
    }

    private static void Unbind()
    {
        if (multipeer == null)
            return;
        multipeer.Unbind();
    }

}
