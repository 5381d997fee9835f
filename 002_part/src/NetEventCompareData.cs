/*
 * Sends four ints under the CommnCompareData id: a time and three sums, as the field comments
 * describe. Serialize and Deserialize handle them in the same order after the base fields: time,
 * hp, x, then y. The receiver assigns values purely by that order, so both methods and both
 * branches must change together.
 */
using System;
using UnityEngine;

public class NetEventCompareData : NetEvent
{
    public int m_iDataTime; // 比对数据的时间
    public int m_iSumHp;    // 自身血量比对
    public int m_iSumX;     // 自身X坐标和比对
    public int m_iSumY;     // 自身y坐标和比对

    public NetEventCompareData()
    {
        msgId = (int)NetMessage2.CommnCompareData;
    }

    public override void Serialize(PNet.pNetStream stream, System.Object options)
    {
        base.Serialize(stream, options);

        // A non-null options must be a BitStream, otherwise the cast throws InvalidCastException
        // before any field of this class is written.
        if (options != null)
        {
            BitStream BitStream = (BitStream)options;
            BitStream.Serialize(ref m_iDataTime);
            BitStream.Serialize(ref m_iSumHp);
            BitStream.Serialize(ref m_iSumX);
            BitStream.Serialize(ref m_iSumY);
        }
        else
        {
            stream.Write(m_iDataTime);
            stream.Write(m_iSumHp);
            stream.Write(m_iSumX);
            stream.Write(m_iSumY);
        }
    }

    public override void Deserialize(PNet.pNetStream stream, System.Object options)
    {
        base.Deserialize(stream, options);

        if (options != null)
        {
            BitStream BitStream = (BitStream)options;
            BitStream.Serialize(ref m_iDataTime);
            BitStream.Serialize(ref m_iSumHp);
            BitStream.Serialize(ref m_iSumX);
            BitStream.Serialize(ref m_iSumY);
        }
        else
        {
            stream.Read(ref m_iDataTime);
            stream.Read(ref m_iSumHp);
            stream.Read(ref m_iSumX);
            stream.Read(ref m_iSumY);
        }

    }
}
