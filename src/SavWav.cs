/*
 * Records from the microphone into a fixed 600-second, 44100 Hz buffer, cuts it to the elapsed
 * time on stop, and saves it as 16-bit PCM WAV under the video path. Save first writes a 44-byte
 * zero placeholder, then the samples, then seeks back to fill in the header, because the header
 * needs the final file length. TrimSilence builds a new clip without the leading and trailing
 * samples at or below a threshold.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using UnityEngine;

public static class SavWav
{
    const int HEADER_SIZE = 44;

    /// <summary>
    /// Buffer length in seconds passed to Microphone.Start; it also scales elapsed time into a
    /// sample count.
    /// </summary>
    const int MAXAUDIOLENGTH = 600;
    const int FREQUENCY = 44100;
    static string fileName;
    static string deviceName = "deviceRecord";
    static float startRecordTime;

    static AudioClip clip;
    static AudioClip rec;

    //开始录制
    public static void Record(string filename)
    {
        fileName = filename;
        // The clip does not loop, so once the 600 seconds are used up the buffer stops filling
        // instead of wrapping.
        clip = Microphone.Start(deviceName, false, MAXAUDIOLENGTH, FREQUENCY);
        startRecordTime = Time.time;
    }

    //停止录制并保存
    public static void StopRecord()
    {
        float audioLength = 0;
        if (Time.time - startRecordTime >= MAXAUDIOLENGTH)
        {
            //录制时间大于最大长度时
            float[] soundata = new float[clip.samples];
            clip.GetData(soundata, 0);
    
            rec = AudioClip.Create(string.Empty,
                                   clip.samples,
                                   clip.channels, 
                                   FREQUENCY, false, false);
    
            rec.SetData(soundata, 0);
        }
        else
        {
            //录制时间小于最大长度时，取出相应长度的片段
            audioLength = Time.time - startRecordTime;
    
            // Turns elapsed seconds into a sample count by proportion. For example, with
            // clip.samples of 26,460,000 (600 s at 44100 Hz) and 5 s elapsed: 26,460,000 × 5 / 600
            // + 1 = 220,501 samples.
            int endPosition = (int)(clip.samples * audioLength / MAXAUDIOLENGTH) + 1;
            float[] soundata = new float[endPosition];
            clip.GetData(soundata, 0);
    
            rec = AudioClip.Create(string.Empty,
                                   (int)(clip.samples * audioLength / MAXAUDIOLENGTH) + 1,
                                   clip.channels, 
                                   FREQUENCY, false, false);
    
            rec.SetData(soundata, 0);
        }
        startRecordTime = Time.time;
        Microphone.End(deviceName);
        
        // The file is named after the argument to Record, and Save adds .wav.
        Save(fileName, rec);
    }

    //获取音频
    public static AudioClip GetRecord()
    {
        return rec;
    }

    public static bool Save(string filename, AudioClip clip)
    {
        // The check ignores case, so "take.WAV" stays as it is while "take" becomes "take.wav".
        if (!filename.ToLower().EndsWith(".wav"))
        {
            filename += ".wav";
        }

        string filepath = Path.Combine(ZALVILIOUtility.getVideoPath(), filename);

        Debug.Log(filepath);

        // Make sure directory exists if user is saving to sub dir.
        Directory.CreateDirectory(Path.GetDirectoryName(filepath));

        using (FileStream fileStream = CreateEmpty(filepath))
        {
            ConvertAndWrite(fileStream, clip);

            WriteHeader(fileStream, clip);
        }

        // Returns true whenever it completes; file errors come out as exceptions.
        return true;
    }

    public static AudioClip TrimSilence(AudioClip clip, float min)
    {
        var samples = new float[clip.samples];

        clip.GetData(samples, 0);

        return TrimSilence(new List<float>(samples), min, clip.channels, clip.frequency);
    }

    public static AudioClip TrimSilence(List<float> samples, float min, int channels, int hz)
    {
        return TrimSilence(samples, min, channels, hz, false, false);
    }

    public static AudioClip TrimSilence(List<float> samples, float min, int channels, int hz, bool _3D, bool stream)
    {
        // Example with min 0.1: [0, 0, 0.5, 0.2, 0, 0] loses its two leading entries, giving [0.5,
        // 0.2, 0, 0]. The backward scan then stops at 0.2 and the tail is cut, leaving [0.5, 0.2].
        int i = 0;
        for (; i < samples.Count; i++)
        {
            if (Mathf.Abs(samples[i]) > min)
            {
                break;
            }
        }
        samples.RemoveRange(0, i);
        i = samples.Count - 1;
        // The scan stops at index 0 without testing it. If the list is empty, i becomes -1 and the
        // RemoveRange below removes nothing.
        for (; i > 0; i--)
        {
            if (Mathf.Abs(samples[i]) > min)
            {
                break;
            }
        }
        samples.RemoveRange(i + 1, samples.Count - i - 1);
        var clip = AudioClip.Create("TempClip", samples.Count, channels, hz, _3D, stream);
        clip.SetData(samples.ToArray(), 0);
        return clip;
    }

    static FileStream CreateEmpty(string filepath)
    {
        var fileStream = new FileStream(filepath, FileMode.Create);
        // Writes HEADER_SIZE zero bytes so the sample data starts at offset 44, which WriteHeader
        // relies on.
        byte emptyByte = new byte();

        for (int i = 0; i < HEADER_SIZE; i++) //preparing the header
        {
            fileStream.WriteByte(emptyByte);
        }

        return fileStream;
    }

    static void ConvertAndWrite(FileStream fileStream, AudioClip clip)
    {

        var samples = new float[clip.samples];

        clip.GetData(samples, 0);

        Int16[] intData = new Int16[samples.Length];
        //converting in 2 float[] steps to Int16[], //then Int16[] to Byte[]

        Byte[] bytesData = new Byte[samples.Length * 2];
        //bytesData array is twice the size of //dataSource array because a float converted in Int16 is 2 bytes.

        int rescaleFactor = 32767; //to convert float to Int16

        for (int i = 0; i < samples.Length; i++)
        {
            // Scales [-1, 1] to 16-bit values: 0.5 becomes 16383 and -1 becomes -32767. Each short
            // is stored as two bytes in BitConverter order.
            intData[i] = (short)(samples[i] * rescaleFactor);
            Byte[] byteArr = BitConverter.GetBytes(intData[i]);
            byteArr.CopyTo(bytesData, i * 2);
        }

        fileStream.Write(bytesData, 0, bytesData.Length);
    }

    static void WriteHeader(FileStream fileStream, AudioClip clip)
    {

        var hz = clip.frequency;
        var channels = clip.channels;
        var samples = clip.samples;

        fileStream.Seek(0, SeekOrigin.Begin);

        Byte[] riff = System.Text.Encoding.UTF8.GetBytes("RIFF");
        fileStream.Write(riff, 0, 4);

        // This runs after the data is written, so Length is 44 plus the data size. Only the first
        // 4 of the 8 bytes produced are written.
        Byte[] chunkSize = BitConverter.GetBytes(fileStream.Length - 8);
        fileStream.Write(chunkSize, 0, 4);

        Byte[] wave = System.Text.Encoding.UTF8.GetBytes("WAVE");
        fileStream.Write(wave, 0, 4);

        Byte[] fmt = System.Text.Encoding.UTF8.GetBytes("fmt ");
        fileStream.Write(fmt, 0, 4);

        Byte[] subChunk1 = BitConverter.GetBytes(16);
        fileStream.Write(subChunk1, 0, 4);

        UInt16 one = 1;

        Byte[] audioFormat = BitConverter.GetBytes(one);
        fileStream.Write(audioFormat, 0, 2);

        Byte[] numChannels = BitConverter.GetBytes(channels);
        fileStream.Write(numChannels, 0, 2);

        Byte[] sampleRate = BitConverter.GetBytes(hz);
        fileStream.Write(sampleRate, 0, 4);

        // For one channel at 44100 Hz this gives 88,200 bytes per second and a blockAlign of 2.
        Byte[] byteRate = BitConverter.GetBytes(hz * channels * 2); // sampleRate * bytesPerSample*number of channels, here 44100*2*2
        fileStream.Write(byteRate, 0, 4);

        UInt16 blockAlign = (ushort)(channels * 2);
        fileStream.Write(BitConverter.GetBytes(blockAlign), 0, 2);

        UInt16 bps = 16;
        Byte[] bitsPerSample = BitConverter.GetBytes(bps);
        fileStream.Write(bitsPerSample, 0, 2);

        Byte[] datastring = System.Text.Encoding.UTF8.GetBytes("data");
        fileStream.Write(datastring, 0, 4);

        // Data size in bytes: samples per channel × channels × 2.
        Byte[] subChunk2 = BitConverter.GetBytes(samples * channels * 2);
        fileStream.Write(subChunk2, 0, 4);
    }

}
