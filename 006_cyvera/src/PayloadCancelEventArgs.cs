/*
 * Event arguments that carry the Image2 the event is about and a byte array. A handler can set the
 * bytes through SetData, and can set the inherited Cancel flag.
 */
using System.ComponentModel;

/// <summary>
/// 		Represents cancelable event parameters carrying an image.
/// 		</summary>
internal sealed class PayloadCancelEventArgs : CancelEventArgs
{
    Image2 source;
    /// <summary>
    /// This stays null until SetData is called, because the constructor sets only the source.
    /// </summary>
    byte[] data;

    internal PayloadCancelEventArgs(Image2 source)
    {
        this.source = source;
    }

    /// <summary>
    /// 			Gets the Image for which the event occurred.
    /// 			</summary>
    public Image2 GetSource()
    {
        return this.source;
    }

    /// <summary>
    /// 			Gets the image byte array.
    /// 			</summary>
    public byte[] GetData()
    {
        return data;
    }
    public void SetData(byte[] data)
    {
        this.data = data;
    }
}
