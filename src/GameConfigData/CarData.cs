/*
 * Protobuf-net contract for one car row of the config, with fields tagged 1 to 6. The int field
 * uses varint encoding and the float fields use fixed 32-bit encoding. Fields left at their zero
 * default are not written and read back as zero.
 */
using System;
using ProtoBuf;
using System.ComponentModel;
using ProtoBuf.Meta;
namespace GameConfigData
{
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CarData")]
	public class CarData : global::ProtoBuf.IExtensible
	{
		private int _id;
		private float _maxSpeed;
		private float _dazhaoHitRang;
		private float _fullAngerHitRang;
		private float _breakDis;
		private float _score;
		
		public CarData() {}
		
		/// <summary>
		/// DataServer saves this id and later loads CarDataList[id-1], so a car is restored only if
		/// its id equals its list position plus one.
		/// </summary>
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int id
		{
			get { return _id; }
			set { _id = value; }
		}
		
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"maxSpeed", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
		[global::System.ComponentModel.DefaultValue(default(float))]
		public float maxSpeed
		{
			get { return _maxSpeed; }
			set { _maxSpeed = value; }
		}
		
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"dazhaoHitRang", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
		[global::System.ComponentModel.DefaultValue(default(float))]
		public float dazhaoHitRang
		{
			get { return _dazhaoHitRang; }
			set { _dazhaoHitRang = value; }
		}
		
		[global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"fullAngerHitRang", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
		[global::System.ComponentModel.DefaultValue(default(float))]
		public float fullAngerHitRang
		{
			get { return _fullAngerHitRang; }
			set { _fullAngerHitRang = value; }
		}
		
		[global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"breakDis", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
		[global::System.ComponentModel.DefaultValue(default(float))]
		public float breakDis
		{
			get { return _breakDis; }
			set { _breakDis = value; }
		}
		
		[global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"score", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
		[global::System.ComponentModel.DefaultValue(default(float))]
		public float score
		{
			get { return _score; }
			set { _score = value; }
		}
		
		private global::ProtoBuf.IExtension extensionObject;
		/// <summary>
		/// Stores fields whose tags this class does not declare, so they survive being read and
		/// written again.
		/// </summary>
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
    }
	
}
