/*
 * Growable byte buffer with a read cursor and a write cursor. Bytes between them are the unread
 * data, and writePos is also Length. Writes append fixed-width big-endian numbers. ReadInt,
 * ReadShort and ReadLong decode base-128 varints, and ReadNormalShort reads a fixed two-byte
 * big-endian value. GameConnection parses frames with it, and MsgBuffer wraps message bodies in
 * it.
 */
using System;
using System.Text;

namespace Assets.Scripts.Game.Net
{
    public class ByteArray
    {
        /// <summary>
        /// Index of the next byte to read.
        /// </summary>
        private int readPos;

        /// <summary>
        /// One past the last written byte. Length and the end of Available both come from it.
        /// </summary>
        private int writePos;

        private byte[] data;

        public ByteArray()
            : this(1024)
        {
        }


        public ByteArray(int i)
        {
            data = new byte[i];
        }

        public ByteArray( byte[] abyte0 )
            : this(abyte0, 0, abyte0.Length)
        {
        }


        /// <summary>
        /// Uses the caller's array directly, without copying, so bytes i through i+j-1 are readable
        /// and later writes land in that same array until it grows.
        /// </summary>
        public ByteArray( byte[] abyte0, int i, int j)
        {
            data = abyte0;
            readPos = i;
            writePos = i + j;
        }

        /// <summary>
        /// Moves both cursors to the same index, so Available becomes 0.
        /// </summary>
        public void Position( int i  )
        {
            writePos = i;
            readPos = i;
        }

        public void SkipBytes( int i )
        {
            readPos += i;
        }

        public int Capacity()
        {
            return data.Length;
        }

        /// <summary>
        /// Grows to one and a half times the requested size and copies only the first writePos
        /// bytes. With capacity 1024, a need of 1030 gives a new array of 1545. A ByteArray(0)
        /// needing 4 bytes gets 6.
        /// </summary>
        private void EnsureCapacity( int i  )
        {
            if (i > data.Length)
            {
                byte[] grown = new byte[i * 3 / 2];
                Array.Copy(data, 0, grown, 0, writePos);
                data = grown;
            }
        }

        /// <summary>
        /// Moves the unread bytes to the front. With readPos 3 and writePos 10, the 7 unread bytes
        /// move to 0..6, so readPos becomes 0 and writePos becomes 7.
        /// </summary>
        public void Pack()
        {
            if (readPos == 0)
                return;
            int i = Available();
            for (int j = 0; j < i; j++)
                data[j] = data[readPos++];

            readPos = 0;
            writePos = i;
        }

        public void WriteByte( int i)
        {
            WriteNumber(i, 1);
        }

        public byte ReadByte()
        {
            return data[readPos++];
        }

        public int ReadUnsignedByte()
        {
            byte byteOne = data[readPos++];
            return byteOne & 0xff;
        }

        /// <summary>
        /// Copies j bytes starting at offset k into abyte0 at index i, without moving readPos.
        /// </summary>
        private void Read( byte[] abyte0, int i, int j, int k )  
        {
            Array.Copy(data, k, abyte0, i, j);
        }

        public int GetReadPos()
        {
            return readPos;
        }

        public void SetReadPos(int i)
        {
            readPos = i;
        }

        /// <summary>
        /// Copies j bytes from abyte0 to position k, growing the buffer if needed, without moving
        /// writePos.
        /// </summary>
        private void Write( byte[] abyte0, int i, int j, int k )
        {
            EnsureCapacity(k + j);
            Array.Copy(abyte0, i, data, k, j);
        }


        public void WriteChar( char c )
        {
            WriteNumber(c, 2);
        }

       

        /// <summary>
        /// Writes the low i bytes of l, most significant first. WriteShort(0x1234) appends 0x12
        /// then 0x34.
        /// </summary>
        private void WriteNumber( long l, int i )
        {
            EnsureCapacity(writePos + i);
            for (int j = 0; j < i; j++)
            {
                data[writePos++] = (byte)(l >> (8 * (i - 1 - j) & 255));
            }
        }

        /// <summary>
        /// Copies from index 0 to writePos regardless of readPos, so bytes already read are
        /// included.
        /// </summary>
        public byte[] GetBytes()
        {
            byte[] copy = new byte[Length()];
            Array.Copy(data, 0, copy, 0, copy.Length);

            return copy;
        }

        /// <summary>
        /// The copy's array is exactly writePos long, and both cursors are carried over.
        /// </summary>
        public ByteArray Clone()
        {
            ByteArray bytearray = new ByteArray(writePos);
            Array.Copy(data, 0, bytearray.data, 0, writePos);
            bytearray.writePos = writePos;
            bytearray.readPos = readPos;
            return bytearray;
        }

        public int Length()
        {
            return writePos;
        }


        public void WriteBoolean( bool flag )
        {
            // A boolean is one byte. ReadBoolean treats any non-zero byte as true.
            WriteByte(!flag ? 0 : 1);
        }

        public bool ReadBoolean()
        {
            return ReadByte() == 0 ? false : true;
        }

        public void Reset()
        {
            readPos = 0;
        }


        public void WriteLong( long l  )
        {
            WriteNumber(l, 8);
        }

        public long ReadLong()
        {
            return varInt64();
        }

        /// <summary>
        /// Always reverses the four bytes before BitConverter.ToSingle, so they are read as
        /// big-endian when the host is little-endian.
        /// </summary>
        public float ReadFloat()
        {
            byte[] tempFloat = ReadBytes(4);
            byte[] result = new byte[4];
            int i = 3;
            int j = 0;
            while (i >= 0)
            {
                result[j] = tempFloat[i];
                --i;
                ++j;
            }
            return BitConverter.ToSingle(result, 0);
        }

        public void WriteShort( int i)
        {
            WriteNumber(i, 2);
        }

        public int Available()
        {
            return writePos - readPos;
        }

        /// <summary>
        /// Decodes a varint and truncates it to short. For example, bytes 0xAC 0x02 give 300.
        /// </summary>
        public short ReadShort()
        {
            return (short) varInt32();
        }


        /// <summary>
        /// Consumes the source: byteBuff.readPos advances by the number of bytes copied.
        /// </summary>
        public void WriteByteBuffer( ByteArray byteBuff )
        {
            WriteByteBuffer(byteBuff, byteBuff.Available());
        }

        public void WriteByteBuffer( ByteArray byteBuff, int i )
        {
            EnsureCapacity(Length() + i);
            for (int j = 0; j < i; j++)
            {
                data[writePos++] = byteBuff.data[byteBuff.readPos++];
            }
        }

        public void WriteBytes( byte[] bytes)
        {
            WriteBytes(bytes, 0, bytes.Length);
        }

        public void WriteBytes( byte[] bytes, int offset, int count )
        {
            EnsureCapacity(writePos + count);
            for (int k = 0; k < count; k++)
            {
                data[writePos++] = bytes[offset++];
            }
        }

        /// <summary>
        /// Throws ArgumentOutOfRangeException for a negative count or one beyond Available. A count
        /// of 0 returns an empty array.
        /// </summary>
        public byte[] ReadBytes( int i )
        {
            if (i < 0 || i > Available())
            {
                throw new ArgumentOutOfRangeException("i");
            }
            byte[] result = new byte[i];
            for (int j = 0; j < i; j++)
            {
                result[j] = data[readPos++];
            }
            return result;
        }

        /// <summary>
        /// Masks the value to 0..65535. ReadUTF uses it for its length prefix.
        /// </summary>
        public int ReadUnsignedShort()
        {
            return (int)(ReadShort() & 0xffff);
        }
        /// <summary>
        /// Reads two fixed bytes, high byte first, as a signed value. Bytes 0xFF 0xFE give -2,
        /// which ReadNormalUnsignedShort turns into 65534.
        /// </summary>
        public int ReadNormalShort()
        {
            byte first = ReadByte();
            byte second = ReadByte();
            return (short)( ( ( first ) << 8 ) | ( second ) );
        }
        public int ReadNormalUnsignedShort()
        {
            return (int) (ReadNormalShort() & 0xffff);
        }

        /// <summary>
        /// Decodes bytes 0 through writePos as UTF-8, ignoring readPos.
        /// </summary>
        public string toString()
        {
            return Encoding.UTF8.GetString(data, 0, writePos);
        }

        public int GetWritePos()
        {
            return writePos;
        }

        public void SetWritePos(int i)
        {
            writePos = i;
        }

        /// <summary>
        /// Returns the backing array itself. It can be longer than Length, and writes through it
        /// change this buffer.
        /// </summary>
        public byte[] GetRawBytes()
        {
            return data;
        }

        /// <summary>
        /// A null or empty string writes only the two-byte zero length. Any other string writes a
        /// two-byte big-endian byte count followed by its UTF-8 bytes.
        /// </summary>
        public void WriteUTF( string s  )
        {
            ushort l = s == null ? (ushort)0 : (ushort)Encoding.UTF8.GetByteCount(s);
            if (s == null || l == 0)
            {
                WriteShort(0);
                return;
            }
            byte[] bytes = Encoding.UTF8.GetBytes(s);
            if (l > ushort.MaxValue)
            {
               throw new Exception("the string is too long:" + l );
            }
            EnsureCapacity(writePos + l + 2);
            WriteShort(l);
            WriteBytes(bytes);
        }

        /// <summary>
        /// The length comes from ReadUnsignedShort, and a length of 0 returns an empty string
        /// without reading further.
        /// </summary>
        public string ReadUTF()
        {
            int length = ReadUnsignedShort();
            if (length == 0)
                return string.Empty;
            byte[] bytes = ReadBytes(length);
            return Encoding.UTF8.GetString(bytes, 0, length);
        }

        /// <summary>
        /// Resets both cursors but keeps the array and its capacity.
        /// </summary>
        public void Clear()
        {
            writePos = readPos = 0;
        }

        public void WriteInt(int i)
        {
            WriteNumber(i, 4);
        }

        public int ReadInt()
        {
            return varInt32();
        }

        public int Position()
        {
            return readPos;
        }

        /**
        * 将一个字节数组转化为16进制排序的面的描述
        * @param b
        * @return
        */
        public static string DebugToHexString( byte[] b )
        {
            string title = string.Empty;
            string hex = string.Empty;
            for (int i = 0; i<b.Length; i++)
            {
                hex = Convert.ToString(b[i], 16);
                hex = hex.Length == 1 ? "0" + hex : hex;
                title = title + "," + hex;
            }
            return title;
        }

        /// <summary>
        /// EndIndex is inclusive, so 2..4 returns 3 bytes. An out-of-range index is logged and
        /// yields an empty array.
        /// </summary>
        public static byte[] GetSubByteArray( byte[] Source, int StartIndex, int EndIndex, string DebugFlag = "" )
        {
            try
            {
                byte[] ret = new byte[EndIndex - StartIndex + 1];
                for (int i = 0; i <= EndIndex - StartIndex; i++)
                {
                    ret[i] = Source[i + StartIndex];
                }
                return ret;
            }
            catch (Exception ex)
            {
                UnityEngine.Debug.Log("GetSubByteArray IndexOutOfRangeException:" + DebugFlag + ex);
            }
            return new byte[0];
        }
        /// <summary>
        /// On a little-endian host the array is reversed in place, so the caller's array is changed
        /// as well as returned.
        /// </summary>
        public static byte[] GetOderedBytes( byte[] bytes )
        {
            if (BitConverter.IsLittleEndian)
            {
                bytes = ReverseBytes(bytes);
            }
            return bytes;
        }
        public static byte[] ReverseBytes( byte[] bytes )
        {
            byte tmp;
            int end = bytes.Length - 1;
            for (int i = 0; i < bytes.Length / 2; i++)
            {
                tmp = bytes[i];
                bytes[i] = bytes[end];
                bytes[end] = tmp;
                end -= 1;
            }
            return bytes;
        }
        /// <summary>
        /// Writes decimal values, each followed by a comma. For example, {1, 255} gives "1,255,".
        /// </summary>
        public static string BytesToString( byte[] b )
        {
            string Result = string.Empty;
            int max = b.Length;
            for (int i = 0; i < max; i++)
            {
                Result += b[i] + ",";
            }
            return Result;
        }

        /// <summary>
        /// Each byte adds 7 bits, lowest group first, and continues while bit 0x80 is set. Bytes
        /// 0x96 0x01 give 22 + (1 &lt;&lt; 7) = 150. If ten bytes all carry the continuation bit,
        /// the method returns -1.
        /// </summary>
        public Int64 varInt64()
        {
            int shiftcount = 0;
            Int64 result = 0;

            for (; shiftcount < 64; shiftcount += 7)
            {
                Byte tmp = ReadByte();
                result |= (long)(tmp & 0x7F) << (shiftcount & 63);
                if ((tmp & 0x80) == 0)
                {
                    return result;
                }
            }
            return -1;
        }


        /// <summary>
        /// Unrolled form of the same varint decoding, up to five bytes. For example, 0xAC 0x02
        /// gives 44 + (2 &lt;&lt; 7) = 300. If the fifth byte still has 0x80 set, up to five more
        /// bytes are read and discarded until one is at most 0x7F.
        /// </summary>
        public Int32 varInt32()
        {
            Byte tmp = ReadByte();
            if (tmp <= 0x7F)
                return (Int32)(tmp);

            Int32 result = ((Int32)(tmp & 0x7F));
            if ((tmp = ReadByte()) <= 0x7F)
            {
                result |= (Int32)tmp << 7;
            }
            else
            {
                result |= (Int32)(tmp & 0x7F) << 7;
                if ((tmp = ReadByte()) <= 0x7F)
                {
                    result |= (Int32)tmp << 14;
                }
                else
                {
                    result |= (Int32)(tmp & 0x7F) << 14;
                    if ((tmp = ReadByte()) <= 0x7F)
                    {
                        result |= (Int32)tmp << 21;
                    }
                    else
                    {
                        result |= (Int32)(tmp & 0x7F) << 21;
                        result |= (Int32)(tmp = ReadByte()) << 28;
                        if (tmp > 0x7F)
                        {
                            for (int i = 0; i < 5; i++)
                                if (ReadByte() <= 0x7F)
                                    return result;
                        }
                    }
                }
            }
            return result;
        }
    }
}
