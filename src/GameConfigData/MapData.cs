/*
 * Protobuf-net contract for one map row. It has five int fields tagged 1 to 5 and two repeated int
 * lists, car and road, at tags 6 and 7. Scalar ints are not written when zero. Because packing is
 * not requested, each list element is written as its own varint field.
 */
using System;
using ProtoBuf;
using System.Collections.Generic;
using System.ComponentModel;
using ProtoBuf.Meta;
namespace GameConfigData
{
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"MapData")]
	public class MapData : global::ProtoBuf.IExtensible
	{
		private int _id;
		private int _timeMin;
		private int _timeMax;
		private int _speedMin;
		private int _speedMax;
		/// <summary>
		/// The lists are readonly and exposed through getters only. Deserialization appends to
		/// them, and a list absent from the data stays empty rather than null.
		/// </summary>
		private readonly List<int> _car = new List<int>();
		private readonly List<int> _road = new List<int>();
		
		public MapData() {}
		
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int id
		{
			get { return _id; }
			set { _id = value; }
		}
		
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"timeMin", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int timeMin
		{
			get { return _timeMin; }
			set { _timeMin = value; }
		}
		
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"timeMax", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int timeMax
		{
			get { return _timeMax; }
			set { _timeMax = value; }
		}
		
		[global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"speedMin", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int speedMin
		{
			get { return _speedMin; }
			set { _speedMin = value; }
		}
		
		[global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"speedMax", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int speedMax
		{
			get { return _speedMax; }
			set { _speedMax = value; }
		}
		
		[global::ProtoBuf.ProtoMember(6, Name=@"car", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public List<int> car
		{
			get { return _car; }
		}
  
		[global::ProtoBuf.ProtoMember(7, Name=@"road", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public List<int> road
		{
			get { return _road; }
		}
		
		private global::ProtoBuf.IExtension extensionObject;
		/// <summary>
		/// Keeps unrecognized fields of the row, so rereading and rewriting it does not drop them.
		/// </summary>
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
    }
	
}
