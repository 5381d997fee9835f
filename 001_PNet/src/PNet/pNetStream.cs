/*
 * Extends MemoryStream with typed Write and Read overloads for building and parsing packet bodies.
 * Integer types pass through IPAddress host/network conversion, so they are stored big-endian,
 * while bool, float, double and pNetGuid are copied in the machine's own byte order by
 * BitConverter. Multi-byte reads fill a 32-byte scratch buffer and convert from it, returning the
 * byte count from the base stream. The Prev and Next links let pNetStreamPool chain idle streams
 * into its free list.
 */
using System;
using System.IO;
using System.Net;
using UnityEngine;
using System.Security.Cryptography;
using System.Security;

namespace PNet
{
    public class pNetStream : MemoryStream
    {
        private pNetStream m_Prev = null;
        private pNetStream m_Next = null;

        /// <summary>
        /// Scratch space shared by every multi-byte Read on this instance; its 32 bytes also cap
        /// the length Read(ref pNetAddress) accepts.
        /// </summary>
        private byte[] m_buff = new byte[32];

        /// <summary>
        /// Starts with 1536 bytes of capacity; MemoryStream grows it if more is written.
        /// </summary>
        public pNetStream()
            : base(1024 + 512)
        {

        }
        public pNetStream PrevStream
        {
            get
            {
                return m_Prev;
            }
            set
            {
                m_Prev = value;
            }
        }
        public pNetStream NextStream
        {
            get
            {
                return m_Next;
            }
            set
            {
                m_Next = value;
            }
        }

        ///////////////////////////////////////////////////write//////////////////////
        public void Write(char value)
        {
            WriteByte((byte)value);
        }
        public void Write(byte value)
        {
            WriteByte((byte)value);
        }
        public void Write(bool value)
        {
            Write(BitConverter.GetBytes(value), 0, 1);
        }
        public void Write(Int32 value)
        {
            Write(BitConverter.GetBytes(IPAddress.HostToNetworkOrder(value)), 0, 4);
        }
        public void Write(UInt32 value)
        {
            // Unsigned values are cast to the signed type of the same width before swapping, which
            // keeps the bit pattern: 0xFFFFFFFF is written as FF FF FF FF.
            Write(BitConverter.GetBytes(IPAddress.HostToNetworkOrder((Int32)(value))), 0, 4);
        }
        public void Write(Int16 value)
        {
            Write(BitConverter.GetBytes(IPAddress.HostToNetworkOrder((Int16)(value))), 0, 2);
        }
        public void Write(UInt16 value)
        {
            Write(BitConverter.GetBytes(IPAddress.HostToNetworkOrder((Int16)(value))), 0, 2);
        }
        public void Write(Int64 value)
        {
            Write(BitConverter.GetBytes(IPAddress.HostToNetworkOrder((Int64)(value))), 0, 8);
        }
        public void Write(UInt64 value)
        {
            Write(BitConverter.GetBytes(IPAddress.HostToNetworkOrder((Int64)(value))), 0, 8);
        }
        public void Write(double value)
        {
            Write(BitConverter.GetBytes(value), 0, 8);
        }
        public void Write(float value)
        {
            Write(BitConverter.GetBytes(value), 0, 4);
        }
        public void Write(pNetAddress value)
        {
            // Layout is one size byte (address length plus 2), a big-endian port, then the address
            // bytes; for IPv4 that is 7 bytes in all.
            Write((byte)value.Size);
            Write((Int16)value.EndPoint.Port);
            Write(value.EndPoint.Address.GetAddressBytes(), 0, value.Size - 2);
        }
        public void Write(pNetGuid value)
        {
            Write(BitConverter.GetBytes(value.Guid), 0, 8);
        }
        //////////////////////////////////////////read /////////////////////////////////

        public int Read(ref char value){
            // At end of stream ReadByte returns -1, which is returned and also cast into value.
            int a = ReadByte();
            value = (char)a;
            return a;
        }
        public int Read(ref byte value){
            int a = ReadByte();
            value = (byte)a;
            return a;
        }
        public int Read(ref bool value){
            int a = ReadByte();
            // Only a byte of exactly 1 reads as true.
            value = (a == 1);
            return a;
        }
        public int Read(ref Int16 value)
        {
            int a = Read(m_buff, 0, 2);
            // value changes only if at least one byte was read, so at end of stream it keeps its
            // previous content.
            if (a > 0)
            {
                value = IPAddress.NetworkToHostOrder((BitConverter.ToInt16(m_buff, 0)));
            }
            return a;
        }

        public int Read(ref UInt16 value)
        {
            int a = Read(m_buff, 0, 2);
            if (a > 0)
            {
                value = (UInt16)(IPAddress.NetworkToHostOrder(BitConverter.ToInt16(m_buff, 0)));
            }
            return a;
        }

        public int Read(ref Int32 value)
        {
            int a = Read(m_buff, 0, 4);
            if (a > 0)
            {
                value = IPAddress.NetworkToHostOrder((BitConverter.ToInt32(m_buff, 0)));
            }
            return a;
        }
        public int Read(ref UInt32 value)
        {
            int a = Read(m_buff, 0, 4);
            if (a > 0)
            {
                value = (UInt32)(IPAddress.NetworkToHostOrder(BitConverter.ToInt32(m_buff, 0)));
            }
            return a;
        }
        public int Read(ref Int64 value)
        {
            int a = Read(m_buff, 0, 8);
            if (a > 0)
            {
                value = IPAddress.NetworkToHostOrder((BitConverter.ToInt64(m_buff, 0)));
            }

            return a;
        }
        public int Read(ref UInt64 value)
        {
            int a = Read(m_buff, 0, 8);
            if (a > 0)
            {
                value = (UInt64)(IPAddress.NetworkToHostOrder((BitConverter.ToInt64(m_buff, 0))));
            }
            return a;
        }
        public int Read(ref float value)
        {
            int a = Read(m_buff, 0, 4);
            if (a > 0)
            {
                // No byte swap here, matching Write(float).
                value = (BitConverter.ToSingle(m_buff, 0));
            }
            return a;
        }
        public int Read(ref double value)
        {
            int a = Read(m_buff, 0, 8);
            if (a > 0)
            {
                value = (BitConverter.ToDouble(m_buff, 0));
            }
            return a;
        }
        public int Read(ref pNetAddress value)
        {
            // The leading byte is the length of port plus address; a length above 32 returns -1
            // without reading further.
            int a = ReadByte();
            if (a > m_buff.Length)
            {
                return -1;
            }
            if (a > 0)
            {
                a = Read(m_buff, 0, a);
                if (a > 0)
                {
                    // Port and address are set on the existing EndPoint, so value must already
                    // hold one, as every pNetAddress constructor provides.
                    value.EndPoint.Port = ((int)(UInt16)(IPAddress.NetworkToHostOrder(BitConverter.ToInt16(m_buff, 0))));
                    byte[] addressBytes = new byte[a - 2];
                    Array.Copy(m_buff, 2, addressBytes, 0, a - 2);
                    value.EndPoint.Address = (new IPAddress(addressBytes));
                }
            }
            return a;
        }
        public int Read(ref pNetGuid value)
        {
            int a = Read(m_buff, 0, 8);
            if (a > 0)
            {
                // Read back in host order, matching Write(pNetGuid).
                value.Guid = ((BitConverter.ToUInt64(m_buff, 0)));
            }
            return a;
        }

        public void Reset()
        {
            // Rewinds and truncates to zero length while MemoryStream keeps the allocated
            // capacity, so a pooled stream can be refilled without reallocating.
            Seek(0, SeekOrigin.Begin);
            SetLength(0);
        }
    }
}
