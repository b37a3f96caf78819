/*
 * Adds UriBuilder and string helpers for requests: an access key made by MD5-hashing a request
 * body together with a fixed suffix, a single-pair query setter, and a way to sort a string into
 * one of four groups.
 */
using System;
using UnityEngine;
using BestHTTP;
using BestHTTP.Extensions;
using System.Text;

namespace Jalsarix.Network
{
    public static class NetworkExtensions
    {
        public static UriBuilder Encrpt(this UriBuilder builder, string body)
        {
            // The suffix is itself the hash of a fixed string, and it is appended to the body
            // before the outer hash.
            string md5ResultB64 = CalculateMD5Hash(body + (CalculateMD5Hash("ATX")));
            // Assigning Query replaces any query already on the builder, so only one of Encrpt or
            // Query survives when both are called.
            builder.Query = string.Format("accesskey={0}", md5ResultB64);
            return builder;
        }

        public static UriBuilder Query(this UriBuilder builder, string queryKey, string queryValue)
        {
            builder.Query = queryKey + "=" + queryValue;
            return builder;
        }

        public static string CalculateMD5Hash(this string input)
        {
            return input.GetUtfBytes().CalculateMD5Hash();
        }

        public static byte[] GetUtfBytes(this string str)
        {
            return Encoding.UTF8.GetBytes(str);
        }

        public static string LocalGroup(this string input)
        {
            byte[] result = input.CalculateMD5Hash().GetUtfBytes();
            byte lastByte = result[result.Length - 1];
            // The last byte modulo 4 picks the bucket: if the hash ends in 'f' (byte 102), 102 % 4
            // = 2 gives "group_2".
            return "group_" + lastByte % 4;
        }
    }
}
