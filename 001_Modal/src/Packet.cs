using System.IO;

/// <summary>
/// A session message: its type code and a body that each packet writes and reads itself.
/// </summary>
public class Packet
{
    /// <summary>
    /// 種別
    /// </summary>
    public readonly int type;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public Packet(int type)
    {
        this.type = type;
    }

    /// <summary>
    /// 書き込み
    /// </summary>
    public virtual void write(BinaryWriter bw)
    {
    }

    /// <summary>
    /// 読み込み
    /// </summary>
    public virtual void read(BinaryReader br)
    {
    }
}
