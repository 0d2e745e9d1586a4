using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Decoding.Image
{
    /// <summary>
    /// ImageDecoder class for decoding images with Format Key|ImageData
    /// </summary>
    public class KeyedImageDecoder : ImageDecoder
    {
        /// <summary>
        /// Used to attempt to decode a byte array into a decoded image for this encoding format & encoding
        /// </summary>
        /// <param name="value">Value to attempt to decode</param>
        /// <param name="encoding">(optional) Encoding to use for any internal text decoding</param>
        /// <param name="result">Output result, set only if the method returns true.</param>
        /// <returns>True if the value could be decoded, false if not</returns>
        public override bool TryDecode([NotNull] byte[] value, Encoding encoding, out IDecodedImage result)
        {
            bool success = false;
            result = null;
            
            // 0x7C is the ASCII '|' separator between key and image data. Only the first '|'
            // splits; any later '|' bytes stay inside the image part.
            var parts = SplitFirstOccurance(value, 0x7C); 

            // A leading separator (empty key) or trailing separator (empty image) is rejected
            // before any image decoding is attempted.
            if (parts.Length > 1 && parts[0] != null && parts[0].Length > 0 && 
                                    parts[1] != null && parts[1].Length > 0 )
            {
                // Only the bytes after the separator go to the standard image decoder; the key
                // bytes are never passed to it.
                if (base.TryDecode(parts[1], encoding, out result))
                {
                    // The key is decoded as ASCII regardless of the encoding argument, so
                    // non-ASCII key bytes become '?'.
                    success = true;

                    // Wrap base result
                    result = new DecodedKeyedImage(Encoding.ASCII.GetString(parts[0]), result);
                }
            }

            return success;
        }

        /// <summary>
        /// Split the incoming byte array into subarrays when keyword is encountered
        /// </summary>
        /// <param name="arr"> The incoming byte array</param>
        /// <param name="keyword"> byte at which we split up the incoming array</param>
        /// <returns> a 2D byte array after splitting up the incoming array</returns>
        public static byte[][] SplitFirstOccurance(byte[] arr, byte keyword)
        {
            var arrList = new List<List<byte>>();
            var arrInner = new List<byte>();

            foreach (var number in arr)
            {
                // Once one part is stored, every byte goes to the second part, including further
                // separators, so the result has at most two parts.
                if ((number != keyword) || (arrList.Count > 0)) 
                {
                    arrInner.Add(number);
                }
                else
                {
                    arrList.Add(arrInner);
                    arrInner = new List<byte>();
                }
            }

            // Add last part, even if empty
            arrList.Add(arrInner);

            // Without a separator the result has one part, which the caller rejects. An empty
            // input gives one empty part.
            return ToArrayOfArray(arrList);
        }

        /// <summary>
        /// Converts lists to arrays
        /// </summary>
        /// <typeparam name="T">Type of the list</typeparam>
        /// <param name="list">A list of the lists of type T</param>
        /// <returns>A 2D array derived from the input list</returns>
        public static T[][] ToArrayOfArray<T>(List<List<T>> list)
        {
            T[][] array = new T[list.Count][];
            for (int i = 0; i < list.Count; i++)
            {
                array[i] = list[i].ToArray();
            }
            return array;
        } 
    }
}
