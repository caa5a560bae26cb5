/*
 * Implements `IMultipeer` by forwarding each call to one Java manager instance held in a static
 * field, so every instance of this class shares the same session. `Bind` fetches that instance
 * once and binds it. `Unbind` calls unbind, disposes the handle and clears the field so a later
 * `Bind` can fetch it again. Every other method does nothing, or returns an empty string, while no
 * instance is held.
 */
using UnityEngine;

public class MultipeerANDROID : IMultipeer
{
    private static AndroidJavaObject session = null;

    void IMultipeer.Bind(bool asServer, string displayName, string serviceTag)
    {
        // A second `Bind` while a session is held is ignored, so its new arguments never reach
        // Java; `Unbind` must run first.
        if (session != null)
            return;
        var managerClass = new AndroidJavaClass("jp.co.rendarel.bluetooth.MultipeerManager");
        if (managerClass == null)
            return;
        session = managerClass.CallStatic<AndroidJavaObject>("getInstance");
        managerClass.Dispose();
        // If `getInstance` yields null, `session` stays null and every later call becomes a no-op.
        if (session == null)
            return;
        session.Call("bind", asServer, displayName, serviceTag);
    }

    void IMultipeer.Unbind()
    {
        if (session == null)
            return;
        session.Call("unbind");
        session.Dispose();
        session = null;
    }

    string IMultipeer.BeginSession()
    {
        if (session == null)
            return string.Empty;
        return session.Call<string>("beginSession");
    }

    void IMultipeer.SetSessionAvailable(bool isAvailable)
    {
        if (session == null)
            return;
        session.Call("setSessionAvailable", isAvailable);
    }

    void IMultipeer.EndSession()
    {
        if (session == null)
            return;
        session.Call("endSession");
    }

    void IMultipeer.ConnectRequest(string peerID)
    {
        if (session == null)
            return;
        session.Call("connectRequest", peerID);
    }

    void IMultipeer.ConnectAccept(string peerID)
    {
        if (session == null)
            return;
        session.Call("connectAccept", peerID);
    }

    void IMultipeer.ConnectDeny(string peerID)
    {
        if (session == null)
            return;
        session.Call("connectDeny", peerID);
    }

    string IMultipeer.GetPeerName(string peerID)
    {
        if (session == null)
            return string.Empty;
        return session.Call<string>("getPeerName", peerID);
    }

    void IMultipeer.SendData(string data)
    {
        // Null or empty payloads are dropped here without reaching Java.
        if (session == null || string.IsNullOrEmpty(data))
            return;
        session.Call("sendData", data);
    }
}
