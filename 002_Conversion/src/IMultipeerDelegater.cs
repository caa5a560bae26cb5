/// <summary>
/// Receives the peer session's events that MultipeerController hands on from the device.
/// </summary>
public interface IMultipeerDelegater
{
    void OnConnectFailed(string peerID);
    void OnPeerAvailable(string peerID);
    void OnPeerConnected(string peerID);
    void OnPeerConnecting(string peerID);
    void OnPeerDisconnected(string peerID);
    void OnPeerUnavailable(string peerID);
    void OnReceiveRequest(string peerID);
    void ReceiveBTDialogResult(string resultCode);
    void OnReceiveData(string peerID, byte[] data);
}
