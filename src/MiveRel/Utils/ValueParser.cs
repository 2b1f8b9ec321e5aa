/*
 * Turns a text setting into a bool after trimming and lowercasing, so " Yes " gives true, while
 * null, empty or "maybe" throw FormatException.
 */
using System;

namespace MiveRel.Utils
{
    public static class ValueParser
    {
        /// <summary>
        /// Reads yes/no, 1/0 and true/false, in any case.
        /// </summary>
        public static bool ParseBool(string value)
        {
            switch ((value ?? "").Trim().ToLowerInvariant())
            {
                case "yes":
                case "1":
                case "true":
                    return true;
                case "no":
                case "0":
                case "false":
                    return false;
                default:
                    // The message quotes the input as it was given, before trimming.
                    throw new FormatException(string.Format("'{0}' is not a boolean value.", value));
            }
        }
    }
}
