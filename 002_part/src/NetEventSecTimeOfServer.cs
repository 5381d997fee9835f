/*
 * Carries one int server time after the base header. Writing and the BitStream read use the usual
 * paths, but the pNetStream read pulls the raw bytes itself.
 */
using UnityEngine;
using PNet;
using System.IO;
using System;

public class NetEventSecTimeOfServer : NetEvent
{
    public int timeOfServer;
    public NetEventSecTimeOfServer()
    {
        msgId = (int)NetIdMsg.eMsgIdSecTimeOfServer;
    }

    public override void Serialize(PNet.pNetStream stream, System.Object options)
    {
        base.Serialize(stream, options);

        if (options != null)
        {
            BitStream bitStream = (BitStream)options;
            bitStream.Serialize(ref timeOfServer);
        }
        else
        {
            stream.Write(timeOfServer);
        }
    }

    public override void Deserialize(PNet.pNetStream stream, System.Object options)
    {
        base.Deserialize(stream, options);

        if (options != null)
        {
            BitStream bitStream = (BitStream)options;
            bitStream.Serialize(ref timeOfServer);
        }
        else
        {
            // Takes four raw bytes from the stream, cast to MemoryStream, and converts them with
            // BitConverter, which follows the machine's byte order; the cast throws if the stream
            // is not a MemoryStream.
            byte[] temp = new byte[4];
            System.IO.MemoryStream memoryStream = (System.IO.MemoryStream)stream;
            memoryStream.Read(temp, 0, 4);
            timeOfServer = BitConverter.ToInt32(temp, 0);
        }
    }    
}
