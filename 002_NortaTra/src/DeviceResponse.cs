/*
 * Holds one reply from the device as raw bytes, where the first byte is the response code and the
 * rest is the payload. Bytes are appended through Add and AddRange, and Code, Is and Data read
 * that buffer, with RESPONSE_NONE and an empty payload standing for an empty reply.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace NortaTra
{
    public class DeviceResponse
    {
        private ByteList _bytes = new ByteList();
        public const Byte PACKET_START = 0x02;
        public const Byte PACKET_END = 0x03;

        /// <summary>
        /// Property Data
        /// Returns the bytes following the response code
        /// </summary>
        public ByteList Data 
        {
            get 
            { 
                // Each access builds a new list, so callers get a copy and changes to it do not
                // alter the response. A reply holding only its code gives an empty list.
                ByteList dataBytes = new ByteList();
                
                if(_bytes.Count > 0)
                    dataBytes.AddRange(_bytes.GetRange(1, _bytes.Count - 1));

                return dataBytes; 
            }
        }

        /// <summary>
        /// Property ENUM_RESPONSES Code
        /// Returns the response code from the device
        /// </summary>
        public ENUM_RESPONSES Code
        {
            get
            {
                if (_bytes.Count > 0)
                    return (ENUM_RESPONSES)_bytes[0];
                else
                    return ENUM_RESPONSES.RESPONSE_NONE;
            }
        }

        public bool Is(ENUM_RESPONSES expectedResponse)
        {
            if (Code == expectedResponse)
                return true;
            else
                return false;
        }

        /// <summary>
        /// The first byte appended becomes the code read by Code and Is.
        /// </summary>
        public void Add(byte data)
        {
            _bytes.Add(data);
        }

        public void AddRange(byte[] array)
        {
            _bytes.AddRange(array);
        }

        public byte[] ToArray()
        {
            return _bytes.ToArray();
        }
    }
}
