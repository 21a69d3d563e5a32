/*
 * Decodes values from a range-coded byte stream by keeping a code word and an interval width in
 * two fields and narrowing the interval once per decoded value. Init must run first: it stores the
 * stream and fills code from four bytes. After that, the primitive decode methods split or divide
 * range, subtract the chosen sub-interval's start from code, and call Normalize to pull in more
 * bytes once range drops below a threshold. Adaptive bits use a RateTracker and multi-symbol
 * values use a BitTree's cumulative frequencies, each updating its model after decoding. The
 * direct methods split the interval evenly and build wider integers and floating-point values from
 * 16-bit pieces.
 */
using System.IO;

namespace Singletons {
    internal class RangeDecoder
    {
        /// <summary>
        /// Source of bytes for Init and Normalize; it is null after construction and after
        /// DetachStream, so a later Normalize would pass null to StreamByteReader.ReadByte.
        /// </summary>
        private Stream stream;

        /// <summary>
        /// Encoded value measured from the start of the current interval; each decode subtracts the
        /// chosen sub-interval's start from it.
        /// </summary>
        private uint code;

        /// <summary>
        /// Width of the current interval; decoding shrinks it and Normalize shifts it wider, in
        /// step with code.
        /// </summary>
        private uint range;

        public RangeDecoder()
        {
            stream = null;
        }

        public bool Init(Stream stream)
        {
            // A null stream leaves all state unchanged and only returns a configured flag.
            if (stream == null) {
                return ResourceConstants.ReadInt32(2764) != 0;
            }
            this.stream = stream;
            range = (uint)ResourceConstants.ReadInt32(2768);
            // code is assembled with OR from the first four stream bytes, the first three shifted
            // by configured amounts and the last placed in the low bits.
            code = (uint)(StreamByteReader.ReadByte(stream) << ResourceConstants.ReadInt32(2772));
            code |= (uint)(StreamByteReader.ReadByte(stream) << ResourceConstants.ReadInt32(2776));
            code |= (uint)(StreamByteReader.ReadByte(stream) << ResourceConstants.ReadInt32(2780));
            code |= (uint)StreamByteReader.ReadByte(stream);
            return ResourceConstants.ReadInt32(2784) != 0;
        }

        public void DetachStream()
        {
            stream = null;
        }

        public RateTracker CreateBit()
        {
            return new RateTracker();
        }

        public void InitBit(RateTracker model)
        {
            model.LoadParameters();
        }

        public BitTree CreateBitTree(uint symbolCount)
        {
            return new BitTree(symbolCount, ResourceConstants.ReadInt32(2788) != 0);
        }

        public void InitBitTree(BitTree tree, uint[] frequencies = null)
        {
            int a = tree.LoadParameters(frequencies);
        }

        public uint DecodeBit(RateTracker model)
        {
            RangeCoderDebugAsserter.Assert(model != null);
            // Bound splitting the interval in proportion to the model's probability; e.g.
            // Probability 3 and a shifted range of 100 give a = 300, so code 250 keeps the lower
            // part with range 300, while code 420 leaves code 120 and range reduced by 300.
            uint a = model.Probability * (range >> ResourceConstants.ReadInt32(2792));
            uint b = (uint)((code >= a) ? ResourceConstants.ReadInt32(2800) : ResourceConstants.ReadInt32(2796));
            // Only the outcome tested here keeps the lower sub-interval and increments Anchor; the
            // other moves code and range past the bound.
            if ((int)b == ResourceConstants.ReadInt32(2804))
            {
                range = a;
                model.Anchor += (uint)ResourceConstants.ReadInt32(2808);
            }
            else
            {
                code -= a;
                range -= a;
            }
            // Normalize is called only below the threshold because its do-while reads at least one
            // byte per call.
            if (range < (uint)ResourceConstants.ReadInt32(2812))
            {
                Normalize();
            }
            RateTracker h = model;
            // Current counts down once per decoded bit, and reaching the configured value triggers
            // model.Advance.
            uint f = h.Current - (uint)ResourceConstants.ReadInt32(2816);
            h.Current = f;
            if ((int)f == ResourceConstants.ReadInt32(2820))
            {
                model.Advance();
            }
            return b;
        }

        public uint DecodeBitTreeSymbol(BitTree tree)
        {
            uint a;
            uint b;
            uint c;
            // d starts as the range before scaling and stays the upper bound of the chosen
            // sub-interval when no next cumulative entry is read.
            uint d = range;
            uint f;
            uint g;
            uint h;
            if (tree.DecodeTable != null)
            {
                uint u = code;
                range = h = range >> ResourceConstants.ReadInt32(2824);
                // f is code in scaled-range units, the cumulative-frequency position being looked
                // up; e.g. code 5000 over a scaled range of 100 gives f = 50.
                f = u / h;
                // The decode table, indexed by the high bits of f, gives a bracket of candidate
                // symbols from two neighboring entries, so the search below covers only that
                // bracket.
                g = f >> (tree.TableShift & ResourceConstants.ReadInt32(2828));
                b = tree.DecodeTable[(int)g];
                a = tree.DecodeTable[(int)g + ResourceConstants.ReadInt32(2832)] + (uint)ResourceConstants.ReadInt32(2836);
                // Bisection narrows [b, a), moving a down when the midpoint's cumulative frequency
                // exceeds f and b up otherwise.
                while (a > (uint)((int)b + ResourceConstants.ReadInt32(2844)))
                {
                    uint i = b + a >> ResourceConstants.ReadInt32(2840);
                    if (tree.CumulativeFrequencies[(int)i] > f)
                    {
                        a = i;
                    }
                    else
                    {
                        b = i;
                    }
                }
                // c is the start of symbol b's sub-interval; d is its end, either the next
                // symbol's cumulative frequency times range or the saved range, depending on the
                // LastSymbol test.
                c = tree.CumulativeFrequencies[(int)b] * range;
                if ((b == tree.LastSymbol ? 1 : 0) == ResourceConstants.ReadInt32(2848))
                {
                    d = tree.CumulativeFrequencies[(int)b + ResourceConstants.ReadInt32(2852)] * range;
                }
            }
            else
            {
                int y = ResourceConstants.ReadInt32(2856);
                b = (uint)y;
                c = (uint)y;
                range = range >> ResourceConstants.ReadInt32(2860);
                // Without a table, bisection compares scaled products range *
                // CumulativeFrequencies[m] with code and carries the bounds c and d along, so no
                // multiplication is repeated after the loop.
                uint m = (a = tree.SymbolCount) >> ResourceConstants.ReadInt32(2864);
                uint aa;
                do
                {
                    uint n = range * tree.CumulativeFrequencies[(int)m];
                    if (n > code)
                    {
                        a = m;
                        d = n;
                    }
                    else
                    {
                        b = m;
                        c = n;
                    }
                    aa = b + a >> ResourceConstants.ReadInt32(2868);
                    m = aa;
                }
                while ((aa == b ? 1 : 0) == ResourceConstants.ReadInt32(2872));
            }
            // The chosen sub-interval [c, d) becomes the new interval.
            code -= c;
            range = d - c;
            if (range < (uint)ResourceConstants.ReadInt32(2876))
            {
                Normalize();
            }
            // The decoded symbol's frequency grows, and UpdateCountdown decides when tree.Advance
            // runs.
            tree.Frequencies[(int)b] += (uint)ResourceConstants.ReadInt32(2880);
            BitTree au = tree;
            h = au.UpdateCountdown - (uint)ResourceConstants.ReadInt32(2884);
            au.UpdateCountdown = h;
            if ((int)h == ResourceConstants.ReadInt32(2888))
            {
                tree.Advance();
            }
            RangeCoderDebugAsserter.Assert(b < tree.SymbolCount);
            return b;
        }

        public uint DecodeDirectBit()
        {
            // Dividing code by the shifted range picks one of equal-width slots; e.g. a shifted
            // range of 1000 with code 3456 gives 3 and leaves code 456.
            uint a = code / (range = range >> ResourceConstants.ReadInt32(2892));
            code -= range * a;
            if (range < (uint)ResourceConstants.ReadInt32(2896))
            {
                Normalize();
            }
            RangeCoderDebugAsserter.Assert(a < (uint)ResourceConstants.ReadInt32(2900));
            return a;
        }

        public uint DecodeDirectBits(uint bitCount)
        {
            RangeCoderDebugAsserter.Assert((bitCount == 0u ? ResourceConstants.ReadInt32(2912) : (bitCount > (uint)ResourceConstants.ReadInt32(2904) ? 1 : 0) == ResourceConstants.ReadInt32(2908) ? 1 : 0) != 0);
            uint a;
            // Larger counts are split: the low part comes from DecodeUInt16 and the rest from a
            // recursive call whose result is shifted above it.
            if (bitCount > (uint)ResourceConstants.ReadInt32(2916))
            {
                uint c = DecodeUInt16();
                bitCount -= (uint)ResourceConstants.ReadInt32(2920);
                uint d = DecodeDirectBits(bitCount) << ResourceConstants.ReadInt32(2924);
                return d | c;
            }
            // bitCount is masked before it is used as the shift amount.
            a = code / (range = range >> ((int)bitCount & ResourceConstants.ReadInt32(2928)));
            code -= range * a;
            if (range < (uint)ResourceConstants.ReadInt32(2932))
            {
                Normalize();
            }
            RangeCoderDebugAsserter.Assert(a < (uint)(ResourceConstants.ReadInt32(2936) << ((int)bitCount & ResourceConstants.ReadInt32(2940))));
            // Besides the debug assertion, this runtime comparison on the quotient can throw with
            // a string-table message before the value is returned.
            if ((a < (uint)(ResourceConstants.ReadInt32(2944) << ((int)bitCount & ResourceConstants.ReadInt32(2948))) ? 1 : 0) == ResourceConstants.ReadInt32(2952))
            {
                throw PlainExceptionFactory.CreateException(StringTable.ReadInternedString(3536));
            }
            return a;
        }

        public byte DecodeByte()
        {
            uint a = code / (range = range >> ResourceConstants.ReadInt32(2956));
            code -= range * a;
            if (range < (uint)ResourceConstants.ReadInt32(2960))
            {
                Normalize();
            }
            RangeCoderDebugAsserter.Assert(a < (uint)ResourceConstants.ReadInt32(2964));
            // The same runtime check guards the narrowing cast to byte.
            if ((a < (uint)ResourceConstants.ReadInt32(2968) ? 1 : 0) == ResourceConstants.ReadInt32(2972))
            {
                throw PlainExceptionFactory.CreateException(StringTable.ReadInternedString(3536));
            }
            return (byte)a;
        }

        public ushort DecodeUInt16()
        {
            uint a = code / (range = range >> ResourceConstants.ReadInt32(2976));
            code -= range * a;
            if (range < (uint)ResourceConstants.ReadInt32(2980))
            {
                Normalize();
            }
            RangeCoderDebugAsserter.Assert(a < (uint)ResourceConstants.ReadInt32(2984));
            // The same runtime check guards the narrowing cast to ushort.
            if ((a < (uint)ResourceConstants.ReadInt32(2988) ? 1 : 0) == ResourceConstants.ReadInt32(2992))
            {
                throw PlainExceptionFactory.CreateException(StringTable.ReadInternedString(3536));
            }
            return (ushort)a;
        }

        public uint DecodeUInt32()
        {
            // The first decoded half supplies the low bits and the second is shifted above it, so
            // the call order fixes the layout.
            uint a = DecodeUInt16();
            uint b = DecodeUInt16();
            return b << ResourceConstants.ReadInt32(2996) | a;
        }

        public unsafe float DecodeSingle()
        {
            uint a = DecodeUInt32();
            // Reinterprets the 32 bits as a float without numeric conversion, so the encoded value
            // must be the float's raw bit pattern.
            return *(float*)(&a);
        }

        public ulong DecodeUInt64()
        {
            ulong a = DecodeUInt32();
            ulong b = DecodeUInt32();
            // Same low-then-high assembly as DecodeUInt32, built from two 32-bit pieces.
            return b << ResourceConstants.ReadInt32(3000) | a;
        }

        public unsafe double DecodeDouble()
        {
            ulong a = DecodeUInt64();
            return *(double*)(&a);
        }

        private void Normalize()
        {
            uint b;
            // Each pass shifts code and ORs in the next stream byte, then shifts range, repeating
            // while range is below the threshold.
            do
            {
                code = code << ResourceConstants.ReadInt32(3004) | (uint)StreamByteReader.ReadByte(stream);
                range = b = range << ResourceConstants.ReadInt32(3008);
            }
            while (b < (uint)ResourceConstants.ReadInt32(3012));
        }
    }
}
