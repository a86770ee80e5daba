// Replacement for the Lidgren networking library: messages with our own encoding, the same on both
// sides: byte-aligned little-endian; bool = one byte 0/1; string = int32 byte length + UTF-8.
using System;
using System.Buffers.Binary;
using System.Text;

namespace Lidgren.Network
{
	public class NetException : Exception
	{
		public NetException(string message) : base(message) { }
	}

	public class NetOutgoingMessage
	{
		internal byte[] data = new byte[32];
		internal int len;

		internal NetOutgoingMessage() { }

		public int LengthBytes { get { return len; } }

		Span<byte> Add(int n)
		{
			if (len + n > data.Length) Array.Resize(ref data, Math.Max(data.Length * 2, len + n));
			len += n;
			return data.AsSpan(len - n, n);
		}

		public void Write(byte v) { Add(1)[0] = v; }
		public void Write(sbyte v) { Add(1)[0] = (byte)v; }
		public void Write(bool v) { Add(1)[0] = (byte)(v ? 1 : 0); }
		public void Write(short v) { BinaryPrimitives.WriteInt16LittleEndian(Add(2), v); }
		public void Write(ushort v) { BinaryPrimitives.WriteUInt16LittleEndian(Add(2), v); }
		public void Write(int v) { BinaryPrimitives.WriteInt32LittleEndian(Add(4), v); }
		public void Write(uint v) { BinaryPrimitives.WriteUInt32LittleEndian(Add(4), v); }
		public void Write(long v) { BinaryPrimitives.WriteInt64LittleEndian(Add(8), v); }
		public void Write(float v) { BinaryPrimitives.WriteSingleLittleEndian(Add(4), v); }
		public void Write(string v) { byte[] b = Encoding.UTF8.GetBytes(v ?? ""); Write(b.Length); Write(b); }
		// Raw bytes, no length prefix.
		public void Write(byte[] v) { v.CopyTo(Add(v.Length)); }
		// Everything is byte-aligned, so there are never bits to pad.
		public void WritePadBits() { }
	}

	public class NetIncomingMessage
	{
		byte[] data;
		public NetIncomingMessageType MessageType { get; internal set; }
		public NetDeliveryMethod DeliveryMethod { get; internal set; }
		public int SequenceChannel { get; internal set; }
		public NetConnection SenderConnection { get; internal set; }
		public int Position { get; set; } // in bytes
		public int LengthBytes { get { return data.Length; } }

		internal NetIncomingMessage(NetIncomingMessageType type, byte[] bytes, NetConnection sender)
		{
			MessageType = type; data = bytes; SenderConnection = sender;
		}

		// Every read past the end throws: packet handlers rely on it to stop on a short packet.
		ReadOnlySpan<byte> Take(int n)
		{
			if (n < 0 || Position < 0 || Position + n > data.Length) throw new NetException("Read past the end of the message");
			Position += n;
			return new ReadOnlySpan<byte>(data, Position - n, n);
		}

		public byte ReadByte() { return Take(1)[0]; }
		public sbyte ReadSByte() { return (sbyte)Take(1)[0]; }
		public bool ReadBoolean() { return Take(1)[0] != 0; }
		public short ReadInt16() { return BinaryPrimitives.ReadInt16LittleEndian(Take(2)); }
		public ushort ReadUInt16() { return BinaryPrimitives.ReadUInt16LittleEndian(Take(2)); }
		public int ReadInt32() { return BinaryPrimitives.ReadInt32LittleEndian(Take(4)); }
		public string ReadString() { return Encoding.UTF8.GetString(Take(ReadInt32())); }
		public byte[] ReadBytes(int count) { return Take(count).ToArray(); }
		public byte PeekByte() { byte b = ReadByte(); Position--; return b; }
		// Everything is byte-aligned, so there are never bits to skip.
		public void SkipPadBits() { }
	}
}
