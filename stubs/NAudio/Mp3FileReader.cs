// Stand-in for NAudio's Windows-only Mp3FileReader and WaveFormatConversionStream (NAudio.Wave, ACM based):
// MP3 is decoded by the NLayer package into 16-bit PCM held in memory; the rest is the real NAudio.Core.
using System;
using System.IO;
using NLayer;

namespace NAudio.Wave
{
	/// <summary>Decodes a whole MP3 stream at construction and reads it back as 16-bit PCM.</summary>
	public class Mp3FileReader : WaveStream
	{
		readonly MemoryStream pcm = new MemoryStream();
		readonly WaveFormat format;

		public Mp3FileReader(Stream mp3)
		{
			var mpeg = new MpegFile(mp3);
			format = new WaveFormat(mpeg.SampleRate, 16, mpeg.Channels);
			var floats = new float[4096];
			var bytes = new byte[floats.Length * 2];
			int n;
			while ((n = mpeg.ReadSamples(floats, 0, floats.Length)) > 0)
			{
				for (int i = 0; i < n; i++)
				{
					short s = (short)Math.Round(Math.Clamp(floats[i], -1f, 1f) * short.MaxValue);
					bytes[2 * i] = (byte)s;
					bytes[2 * i + 1] = (byte)(s >> 8);
				}
				pcm.Write(bytes, 0, 2 * n);
			}
			mpeg.Dispose();
			pcm.Position = 0;
		}

		public override WaveFormat WaveFormat => format;
		public override long Length => pcm.Length;
		public override long Position { get => pcm.Position; set => pcm.Position = value; }
		public override int Read(byte[] buffer, int offset, int count) => pcm.Read(buffer, offset, count);
		protected override void Dispose(bool disposing) { if (disposing) pcm.Dispose(); base.Dispose(disposing); }
	}

	/// <summary>Only the PCM pass-through: a stream that is already PCM is returned as it is.</summary>
	public static class WaveFormatConversionStream
	{
		public static WaveStream CreatePcmStream(WaveStream source)
		{
			if (source.WaveFormat.Encoding == WaveFormatEncoding.Pcm) return source;
			throw new NotSupportedException("Only PCM input is supported here: " + source.WaveFormat.Encoding);
		}
	}
}
