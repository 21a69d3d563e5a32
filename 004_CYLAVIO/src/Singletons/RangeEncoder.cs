/*
 * Range-codes bits, tree symbols and raw values into a ring buffer of bytes and writes them to a
 * stream. Each encode call narrows the low/range interval, carries any wrap of low back into bytes
 * already buffered, then calls ShiftLow to move the top byte of low into the buffer. WriteBuffer
 * writes a block to the stream before its slots are reused, so recent bytes stay in memory where a
 * carry can still change them. Initialize must run before any encode call, and Flush ends the
 * stream and detaches it.
 */
using System.IO;

namespace Singletons;

internal class RangeEncoder
{
	/// <summary>
	/// Set by Initialize and cleared by Flush, so encoding again after Flush needs a new
	/// Initialize.
	/// </summary>
	private Stream stream;

	private byte[] buffer;

	private int bufferSize;

	/// <summary>
	/// Index of the next buffer slot ShiftLow fills; it wraps to a ResourceConstants start value
	/// inside WriteBuffer.
	/// </summary>
	private int position;

	/// <summary>
	/// Position at which ShiftLow calls WriteBuffer; Initialize sets it to bufferSize.
	/// </summary>
	private int flushLimit;

	private uint low;

	private uint range;

	public RangeEncoder()
	{
		buffer = new byte[ResourceConstants.ReadInt32(3336)];
		// The buffer length and bufferSize come from separate ResourceConstants entries, and the
		// ring logic uses bufferSize as its end.
		bufferSize = ResourceConstants.ReadInt32(3340);
	}

	public bool Initialize(Stream stream)
	{
		// A null stream returns a constant result and leaves all coder state as it was.
		if (stream == null)
		{
			return ResourceConstants.ReadInt32(3016) != 0;
		}
		this.stream = stream;
		low = (uint)ResourceConstants.ReadInt32(3020);
		range = (uint)ResourceConstants.ReadInt32(3024);
		position = ResourceConstants.ReadInt32(3028);
		flushLimit = bufferSize;
		return ResourceConstants.ReadInt32(3032) != 0;
	}

	public void Flush()
	{
		// Saved so an unsigned wrap of low (new value smaller than old) can be found and carried.
		uint oldLow = low;
		bool writeLastByte = ResourceConstants.ReadInt32(3036) != 0;
		// The amount added to low, the final range and whether a third trailing byte is written
		// all depend on how large the range still is.
		if (range > (uint)ResourceConstants.ReadInt32(3040))
		{
			low += (uint)ResourceConstants.ReadInt32(3044);
			range = (uint)ResourceConstants.ReadInt32(3048);
		}
		else
		{
			low += (uint)ResourceConstants.ReadInt32(3052);
			range = (uint)ResourceConstants.ReadInt32(3056);
			writeLastByte = ResourceConstants.ReadInt32(3060) != 0;
		}
		if (oldLow > low)
		{
			PropagateCarry();
		}
		ShiftLow();
		// Writes the buffered bytes ahead of the write point only when the flush limit matches the
		// ResourceConstants condition; the bytes before position are written next.
		if (((flushLimit == bufferSize) ? 1 : 0) == ResourceConstants.ReadInt32(3064))
		{
			RangeCoderDebugAsserter.Assert(position < ResourceConstants.ReadInt32(3068));
			StreamBytesWriter.Write(stream, buffer, ResourceConstants.ReadInt32(3072), ResourceConstants.ReadInt32(3076));
		}
		if ((uint)position > (uint)ResourceConstants.ReadInt32(3080))
		{
			StreamBytesWriter.Write(stream, buffer, ResourceConstants.ReadInt32(3084), position);
		}
		StreamByteWriter.WriteByte(stream, (byte)ResourceConstants.ReadInt32(3088));
		StreamByteWriter.WriteByte(stream, (byte)ResourceConstants.ReadInt32(3092));
		if (writeLastByte)
		{
			StreamByteWriter.WriteByte(stream, (byte)ResourceConstants.ReadInt32(3096));
		}
		// Detaches the stream, so any later encode call must follow a fresh Initialize.
		stream = null;
	}

	public RateTracker CreateBitModel()
	{
		return new RateTracker();
	}

	public void EncodeBitModel(RateTracker model)
	{
		// The result of LoadParameters is not used.
		int parameters = model.LoadParameters();
	}

	public BitTree CreateBitTreeModel(uint symbolCount)
	{
		return new BitTree(symbolCount, ResourceConstants.ReadInt32(3100) != 0);
	}

	public void EncodeBitTree(BitTree model, uint[] frequencies = null)
	{
		model.Initialize(frequencies);
	}

	public void EncodeBit(RateTracker model, uint bit)
	{
		RangeCoderDebugAsserter.Assert(((model == null) ? ResourceConstants.ReadInt32(3112) : ((((bit > (uint)ResourceConstants.ReadInt32(3104)) ? 1 : 0) == ResourceConstants.ReadInt32(3108)) ? 1 : 0)) != 0);
		// The model probability scales a down-shifted range to give the split point; bits equal to
		// the constant keep the lower part of width bound, and all other bits take the upper part.
		uint bound = model.Probability * (range >> ResourceConstants.ReadInt32(3116));
		if ((int)bit == ResourceConstants.ReadInt32(3120))
		{
			range = bound;
			model.Anchor += (uint)ResourceConstants.ReadInt32(3124);
		}
		else
		{
			uint oldLow = low;
			low += bound;
			range -= bound;
			if (oldLow > low)
			{
				PropagateCarry();
			}
		}
		// Renormalizes once range falls below the threshold, so it keeps enough precision for the
		// next split.
		if (range < (uint)ResourceConstants.ReadInt32(3128))
		{
			ShiftLow();
		}
		// Counts down on each bit and calls Advance when the counter reaches the constant value.
		uint current = model.Current - (uint)ResourceConstants.ReadInt32(3132);
		model.Current = current;
		if ((int)current == ResourceConstants.ReadInt32(3136))
		{
			model.Advance();
		}
	}

	public void EncodeTreeSymbol(BitTree model, uint symbol)
	{
		RangeCoderDebugAsserter.Assert(model != null);
		RangeCoderDebugAsserter.Assert(((symbol > model.MaxSymbol) ? 1 : 0) == ResourceConstants.ReadInt32(3140));
		uint scaled;
		uint oldLow = low;
		// The top symbol takes everything above its start frequency, so no upper table entry is
		// read for it; every other symbol spans from its own entry to a later one, scaled by the
		// shifted range.
		if (symbol == model.MaxSymbol)
		{
			scaled = model.Frequencies[(int)symbol] * (range >> ResourceConstants.ReadInt32(3144));
			low += scaled;
			range -= scaled;
		}
		else
		{
			uint frequency = model.Frequencies[(int)symbol];
			uint step;
			range = (step = range >> ResourceConstants.ReadInt32(3148));
			scaled = frequency * step;
			low += scaled;
			range = model.Frequencies[(int)symbol + ResourceConstants.ReadInt32(3152)] * range - scaled;
		}
		if (oldLow > low)
		{
			PropagateCarry();
		}
		if (range < (uint)ResourceConstants.ReadInt32(3156))
		{
			ShiftLow();
		}
		// Adds to the symbol's count and calls Rescale when Countdown reaches its limit.
		model.Counts[(int)symbol] += (uint)ResourceConstants.ReadInt32(3160);
		uint countdown = model.Countdown - (uint)ResourceConstants.ReadInt32(3164);
		model.Countdown = countdown;
		if ((int)countdown == ResourceConstants.ReadInt32(3168))
		{
			model.Rescale();
		}
	}

	public void EncodeDirectValue(uint bit)
	{
		RangeCoderDebugAsserter.Assert(bit < (uint)ResourceConstants.ReadInt32(3172));
		uint oldLow = low;
		// Splits the range into equal parts by a shift and picks the part given by bit, so no
		// model is involved.
		low += bit * (range >>= ResourceConstants.ReadInt32(3176));
		if (oldLow > low)
		{
			PropagateCarry();
		}
		if (range < (uint)ResourceConstants.ReadInt32(3180))
		{
			ShiftLow();
		}
	}

	public void EncodeDirectBits(int bitCount, uint value)
	{
		RangeCoderDebugAsserter.Assert(((!(bitCount != 0 && bitCount <= ResourceConstants.ReadInt32(3184))) ? ResourceConstants.ReadInt32(3196) : ((value < (uint)(ResourceConstants.ReadInt32(3188) << (bitCount & ResourceConstants.ReadInt32(3192)))) ? 1 : 0)) != 0);
		// Wide values are split: EncodeRawShort codes the low part first, then the remaining high
		// bits are coded in one step with a smaller shift.
		if (bitCount > ResourceConstants.ReadInt32(3200))
		{
			EncodeRawShort((ushort)value);
			value >>= ResourceConstants.ReadInt32(3204);
			bitCount -= ResourceConstants.ReadInt32(3208);
		}
		uint oldLow = low;
		low += value * (range >>= (bitCount & ResourceConstants.ReadInt32(3212)));
		if (oldLow > low)
		{
			PropagateCarry();
		}
		if (range < (uint)ResourceConstants.ReadInt32(3216))
		{
			ShiftLow();
		}
	}

	public void EncodeRawByte(byte value)
	{
		uint oldLow = low;
		low += value * (range >>= ResourceConstants.ReadInt32(3220));
		if (oldLow > low)
		{
			PropagateCarry();
		}
		if (range < (uint)ResourceConstants.ReadInt32(3224))
		{
			ShiftLow();
		}
	}

	public void EncodeRawShort(ushort value)
	{
		uint oldLow = low;
		low += value * (range >>= ResourceConstants.ReadInt32(3228));
		if (oldLow > low)
		{
			PropagateCarry();
		}
		if (range < (uint)ResourceConstants.ReadInt32(3232))
		{
			ShiftLow();
		}
	}

	public void EncodeRawWord(uint value)
	{
		// The low half goes first, so a decoder must read both halves in that same order.
		EncodeRawShort((ushort)((int)value & ResourceConstants.ReadInt32(3236)));
		EncodeRawShort((ushort)(value >> ResourceConstants.ReadInt32(3240)));
	}

	public unsafe void EncodeRawFloat(float value)
	{
		// Reinterprets the float's bits as a uint with no numeric conversion, so the exact bit
		// pattern is kept.
		EncodeRawWord(*(uint*)(&value));
	}

	public void EncodeRawLong(ulong value)
	{
		EncodeRawWord((uint)(value & (uint)ResourceConstants.ReadInt32(3244)));
		EncodeRawWord((uint)(value >> ResourceConstants.ReadInt32(3248)));
	}

	public unsafe void EncodeRawDouble(double value)
	{
		EncodeRawLong((ulong)(*(long*)(&value)));
	}

	private void PropagateCarry()
	{
		int index;
		// Steps back from the last byte written, wrapping to the buffer end when position is at
		// the start of the ring.
		if (position == ResourceConstants.ReadInt32(3252))
		{
			index = bufferSize - ResourceConstants.ReadInt32(3256);
		}
		else
		{
			index = position - ResourceConstants.ReadInt32(3260);
		}
		// Each byte equal to the saturated value is reset and the carry moves one byte earlier;
		// the first other byte absorbs the increment.
		while (buffer[index] == ResourceConstants.ReadInt32(3288))
		{
			buffer[index] = (byte)ResourceConstants.ReadInt32(3264);
			if (index == ResourceConstants.ReadInt32(3268))
			{
				index = bufferSize - ResourceConstants.ReadInt32(3272);
			}
			else
			{
				index -= ResourceConstants.ReadInt32(3276);
			}
			RangeCoderDebugAsserter.Assert(((index < ResourceConstants.ReadInt32(3280)) ? 1 : 0) == ResourceConstants.ReadInt32(3284));
			RangeCoderDebugAsserter.Assert(index < bufferSize);
			RangeCoderDebugAsserter.Assert(position < bufferSize);
		}
		ref byte target = ref buffer[index];
		target = (byte)(target + ResourceConstants.ReadInt32(3292));
	}

	private void ShiftLow()
	{
		uint newRange;
		do
		{
			RangeCoderDebugAsserter.Assert(((position < ResourceConstants.ReadInt32(3296)) ? 1 : 0) == ResourceConstants.ReadInt32(3300));
			RangeCoderDebugAsserter.Assert(position < bufferSize);
			RangeCoderDebugAsserter.Assert(position < flushLimit);
			int index;
			// Takes the current slot and advances position before the top bits of low are stored.
			position = (index = position) + ResourceConstants.ReadInt32(3304);
			buffer[index] = (byte)(low >> ResourceConstants.ReadInt32(3308));
			// The write happens before low and range are shifted, so the byte just stored is
			// already in the buffer.
			if (position == flushLimit)
			{
				WriteBuffer();
			}
			low <<= ResourceConstants.ReadInt32(3312);
			range = (newRange = range << ResourceConstants.ReadInt32(3316));
		}
		while (newRange < (uint)ResourceConstants.ReadInt32(3320));
	}

	private void WriteBuffer()
	{
		if (position == bufferSize)
		{
			// Wraps the write point to the start once it reaches the end of the ring.
			position = ResourceConstants.ReadInt32(3324);
		}
		// Writes the fixed-size block starting at the new position, which holds the oldest
		// buffered bytes, before ShiftLow overwrites them.
		StreamBytesWriter.Write(stream, buffer, position, ResourceConstants.ReadInt32(3328));
		// Moves the next write trigger one block ahead of the position.
		flushLimit = position + ResourceConstants.ReadInt32(3332);
		RangeCoderDebugAsserter.Assert(flushLimit > position);
		RangeCoderDebugAsserter.Assert(position < bufferSize);
	}
}
