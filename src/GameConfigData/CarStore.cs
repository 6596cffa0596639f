/*
 * Protobuf-net contract for one car store row, holding four varint int fields tagged 1 to 4.
 * Fields that are zero are not written, and missing fields read back as zero.
 */
using System;
using ProtoBuf;
using System.ComponentModel;
using ProtoBuf.Meta;
namespace GameConfigData
{
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CarStore")]
	public class CarStore : global::ProtoBuf.IExtensible
	{
		private int _id;
		private int _carId;
		private int _expendType;
		private int _expendValue;
		
		public CarStore() {}
		
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int id
		{
			get { return _id; }
			set { _id = value; }
		}
		
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"carId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int carId
		{
			get { return _carId; }
			set { _carId = value; }
		}
		
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"expendType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int expendType
		{
			get { return _expendType; }
			set { _expendType = value; }
		}
		
		[global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"expendValue", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int expendValue
		{
			get { return _expendValue; }
			set { _expendValue = value; }
		}
		
		private global::ProtoBuf.IExtension extensionObject;
		/// <summary>
		/// Keeps unrecognized fields, so rereading and rewriting a row does not drop them.
		/// </summary>
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
    }
	
}
