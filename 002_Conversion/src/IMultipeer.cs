/// <summary>
/// The device's peer session that MultipeerController drives.
/// </summary>
public interface IMultipeer
{
    void Bind(bool asServer, string displayName, string serviceTag);
    void Unbind();
    string BeginSession();
    void SetSessionAvailable(bool isAvailable);
    void EndSession();
    void ConnectRequest(string peerID);
    void ConnectAccept(string peerID);
    void ConnectDeny(string peerID);
    string GetPeerName(string peerID);
    void SendData(string data);
}
