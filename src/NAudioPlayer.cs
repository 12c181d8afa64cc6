/*
 * Turns MP3 bytes into a Unity AudioClip. NAudio decodes the MP3 to PCM, and AudioMemStream writes
 * that PCM into memory as a WAV file. The bytes are then parsed by WAV and copied into a clip.
 */
using System;
using UnityEngine;
using System.IO;
using NAudio.Wave;

public static class NAudioPlayer
{
    public static AudioClip FromMp3Data(byte[] data)
    {
 
         // Load the data into a stream
         MemoryStream mp3stream = new MemoryStream(data);
          
         // Convert the data in the stream to WAV format
         using Mp3FileReader mp3audio = new Mp3FileReader(mp3stream);
         using WaveStream waveStream = WaveFormatConversionStream.CreatePcmStream(mp3audio);
          
         // Convert to WAV data
         WAV wav = new WAV(AudioMemStream(waveStream).ToArray());
        Debug.Log(wav);
         // The clip is created with one channel and filled from LeftChannel alone; its length
         // comes from SampleCount.
         AudioClip audioClip = AudioClip.Create("testSound", wav.SampleCount, 1, wav.Frequency, false);
         audioClip.SetData(wav.LeftChannel, 0);
          
         return audioClip;
     }
      
     private static MemoryStream AudioMemStream(WaveStream waveStream)
     {
         MemoryStream outputStream = new MemoryStream();
         using (WaveFileWriter waveFileWriter = new WaveFileWriter(outputStream, waveStream.WaveFormat))
         {
             // The buffer holds the whole PCM stream. Position is reset to 0 so the read starts at
             // the beginning, even if decoding left it elsewhere.
             byte[] bytes = new byte[waveStream.Length];
             waveStream.Position = 0;
             waveStream.Read(bytes, 0, Convert.ToInt32(waveStream.Length));
             waveFileWriter.Write(bytes, 0, bytes.Length);
             // Leaving the using block disposes the writer, and NAudio's WaveFileWriter fills in
             // the WAV header sizes on dispose.
             waveFileWriter.Flush();
         }

        return outputStream;
     }
}
