using System.IO;

/// <summary>
/// Asks the server to disconnect; 16 is this packet's type code and the body is empty in both
/// directions.
/// </summary>
public class RequestDisconnectPacket : Packet
{

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public RequestDisconnectPacket()
        : base(16)
    {
    }

    /// <summary>
    /// 書き込み
    /// </summary>
    /// <param name="bw"></param>
    public override void write(BinaryWriter bw)
    {
    }

    /// <summary>
    /// 読み込み
    /// </summary>
    /// <param name="br"></param>
    public override void read(BinaryReader br)
    {
    }
}
