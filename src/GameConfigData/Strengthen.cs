/*
 * Protobuf-net contract for one upgrade table row, with seven varint int fields tagged 1 to 7,
 * each omitted on write when zero. Each row pairs a cost and a bonus for three upgrade kinds:
 * money, anger and offline. DataServer reads the bonus for level N from row N-1 and charges the
 * cost in row N to reach level N+1. Row order, not id, therefore decides each level.
 */
using System;
using ProtoBuf;
using System.ComponentModel;
using ProtoBuf.Meta;
namespace GameConfigData
{
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Strengthen")]
	public class Strengthen : global::ProtoBuf.IExtensible
	{
		private int _id;
		private int _moneyExpends;
		private int _moneyAdd;
		private int _angerExpends;
		private int _angerAdd;
		private int _offlineExpends;
		private int _offlineAdd;
		
		public Strengthen() {}
		
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int id
		{
			get { return _id; }
			set { _id = value; }
		}
		
		/// <summary>
		/// Deducted from Money by MoneyStrengthen when this row is the next level. A zero cost lets
		/// the upgrade go through for nothing.
		/// </summary>
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"moneyExpends", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int moneyExpends
		{
			get { return _moneyExpends; }
			set { _moneyExpends = value; }
		}
		
		/// <summary>
		/// Copied into MoneyLevelAdd when MoneyLevel equals this row's position plus one.
		/// </summary>
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"moneyAdd", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int moneyAdd
		{
			get { return _moneyAdd; }
			set { _moneyAdd = value; }
		}
		
		[global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"angerExpends", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int angerExpends
		{
			get { return _angerExpends; }
			set { _angerExpends = value; }
		}
		
		/// <summary>
		/// DataServer.DazhaoTimeLengAdd uses this as a percentage of the base dazhaoTimeLeng.
		/// </summary>
		[global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"angerAdd", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int angerAdd
		{
			get { return _angerAdd; }
			set { _angerAdd = value; }
		}
		
		[global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"offlineExpends", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int offlineExpends
		{
			get { return _offlineExpends; }
			set { _offlineExpends = value; }
		}
		
		[global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"offlineAdd", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int offlineAdd
		{
			get { return _offlineAdd; }
			set { _offlineAdd = value; }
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
