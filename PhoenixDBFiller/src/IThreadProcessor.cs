/*
 * Declares a two-member Version enum and an interface pairing Process with two settable paths and
 * an fr_Main reference.
 */
using System;

namespace PhoenixDBFiller
{
    enum Version
    {
        Sharpenda,
        V0913v1
    }
    interface IThreadProcessor
    {
        void Process();
        string PathDB1 { get; set; }
        string PathDB2 { get; set; }
        fr_Main GUI { get; set; }
    }
}
