using System;

/// <summary>
/// Reads a 16-bit PCM RIFF wave file into samples between -1 and 1; the left (or only) channel is
/// kept.
/// </summary>
public class WAV
{
    public float[] LeftChannel { get; private set; }
    private int ChannelCount;
    public int SampleCount { get; private set; }
    public int Frequency { get; private set; }

    public WAV(byte[] wav)
    {
        // The chunks after the 12-byte RIFF header are walked until "fmt " and "data" are found.
        int pos = 12;
        int dataStart = -1, dataSize = 0;
        while (pos + 8 <= wav.Length)
        {
            string id = System.Text.Encoding.ASCII.GetString(wav, pos, 4);
            int size = BitConverter.ToInt32(wav, pos + 4);
            if (id == "fmt ")
            {
                ChannelCount = BitConverter.ToInt16(wav, pos + 10);
                Frequency = BitConverter.ToInt32(wav, pos + 12);
            }
            else if (id == "data")
            {
                dataStart = pos + 8;
                dataSize = Math.Min(size, wav.Length - dataStart);
                break;
            }
            pos += 8 + size + (size & 1);
        }
        SampleCount = dataStart < 0 || ChannelCount == 0 ? 0 : dataSize / 2 / ChannelCount;
        LeftChannel = new float[SampleCount];
        for (int i = 0; i < SampleCount; i++)
            LeftChannel[i] = BitConverter.ToInt16(wav, dataStart + i * 2 * ChannelCount) / 32768f;
    }

    public override string ToString()
    {
        return string.Format("[WAV: LeftChannel={0}, ChannelCount={1}, SampleCount={2}, Frequency={3}]", LeftChannel.Length, ChannelCount, SampleCount, Frequency);
    }
}
