/*
 * Declares key-generation options and a struct holding the P, G and X values as byte arrays.
 */
using System;
using Ssi.Utility;

namespace RPSM
{
    public enum DHKeyGeneration
    {
        Random,
        Static,
        USE_2,
        USE_3,
        USE_5
    }

    public struct DHParameters
    {
        public byte[] P;
        public byte[] G;
        public byte[] X;
    };
}
