/*
 * Hashes a byte array into a 32-bit value by adding it, twelve bytes at a time, into three static
 * uint registers and scrambling them with Mix after each block and once more after the leftover
 * bytes. ComputeHash reseeds the registers on every call, and Mix reads and writes only those
 * shared fields.
 */
using UnityEngine;

namespace GameFramework.Hash
{
    public static class Jenkins96
    {
        static uint a;
        static uint b;
        static uint c;

        static void Mix()
        {
            unchecked
            {
                a -= b; a -= c; a ^= (c >> 13);
                b -= c; b -= a; b ^= (a << 8);
                c -= a; c -= b; c ^= (b >> 13);
                a -= b; a -= c; a ^= (c >> 12);
                b -= c; b -= a; b ^= (a << 16);
                c -= a; c -= b; c ^= (b >> 5);
                a -= b; a -= c; a ^= (c >> 3);
                b -= c; b -= a; b ^= (a << 10);
                c -= a; c -= b; c ^= (b >> 15);
            }
        }

        /// <summary>
        /// Compute the Jenkins 96-bit mix hash
        /// </summary>
        /// <param name="data">An array of bytes representing the data to hash</param>
        /// <returns>returns the hash value as an int</returns>
        public static int ComputeHash(byte[] data)
        {
            int length = data.Length;
            // Fixed starting values mean equal input always gives an equal hash.
            a = b = (0x9e3779b9);
            c = 0;
            int k = 0;
            // Only whole 12-byte blocks go through the loop: with 20 bytes, one pass moves k from
            // 0 to 12 and leaves 8 bytes for the tail code below.
            while (k + 12 <= length)
            {
                unchecked
                {
                    // Four bytes are packed little-endian, with the first byte as the lowest eight
                    // bits.
                    a += (uint)((data[k++] | (data[k++] << 8) | (data[k++] << 16)) | (data[k++] << 24));
                    b += (uint)((data[k++] | (data[k++] << 8) | (data[k++] << 16)) | (data[k++] << 24));
                    c += (uint)((data[k++] | (data[k++] << 8) | (data[k++] << 16)) | (data[k++] << 24));
                }

                Mix();
            }
            // Adding the length keeps inputs of different sizes apart, for example zero bytes
            // versus one zero byte.
            unchecked { c += (uint)length; }

            if (k < length) unchecked { a += (uint)data[k++]; }
            if (k < length) unchecked { a += ((uint)data[k++] << 8); }
            if (k < length) unchecked { a += ((uint)data[k++] << 16); }
            if (k < length) unchecked { a += ((uint)data[k++] << 24); }

            if (k < length) unchecked { b += (uint)data[k++]; }
            if (k < length) unchecked { b += ((uint)data[k++] << 8); }
            if (k < length) unchecked { b += ((uint)data[k++] << 16); }
            if (k < length) unchecked { b += ((uint)data[k++] << 24); }

            // Bytes added to c start at shift 8, leaving the low byte to the length already added;
            // a 20-byte input fills a and b and adds nothing here.
            if (k < length) unchecked { c += ((uint)data[k++] << 8); }
            if (k < length) unchecked { c += ((uint)data[k++] << 16); }
            if (k < length) unchecked { c += ((uint)data[k++] << 24); }

            Mix();

            // The bits are reinterpreted, so values from 2^31 up come back negative.
            return unchecked((int)c);
        }
    }

}
