/*
 * Protobuf-net contract for one numeric constant: a varint id at tag 1 and a fixed 32-bit float at
 * tag 2, each omitted on write when zero. DataServer.Init reads the first six rows by position and
 * ignores id.
 */
using System;
using ProtoBuf;
using System.ComponentModel;
using ProtoBuf.Meta;
namespace GameConfigData
{
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ConstData")]
	public class ConstData : global::ProtoBuf.IExtensible
	{
		private int _id;
		private float _value;
		
		public ConstData() {}
		
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int id
		{
			get { return _id; }
			set { _id = value; }
		}
		
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"value", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
		[global::System.ComponentModel.DefaultValue(default(float))]
		public float value
		{
			get { return _value; }
			set { _value = value; }
		}
		
		private global::ProtoBuf.IExtension extensionObject;
		/// <summary>
		/// Keeps any unrecognized fields of the row, so rereading and rewriting it does not drop
		/// them.
		/// </summary>
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
    }
	
}
