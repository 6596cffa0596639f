/*
 * Defines the config root that GameMain reads from ConfDataList.bytes, plus static lookups keyed
 * by id. ConfDataList holds five repeated lists tagged 1 to 5. Their getters return readonly
 * lists, so protobuf-net appends rows into the existing instances. ConfigData.Deserialize parses a
 * byte array into a new root and copies each row into a static dictionary keyed by its id cast to
 * uint.
 */
using System;
using ProtoBuf;
using System.Collections.Generic;
namespace GameConfigData
{
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ConfDataList")]
	public class ConfDataList : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// List order is what DataServer indexes by position, for cars, constants and strengthen
		/// rows.
		/// </summary>
		private readonly List<GameConfigData.CarData> _CarData = new List<GameConfigData.CarData>();
		[global::ProtoBuf.ProtoMember(1, Name=@"CarData", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public List<GameConfigData.CarData> CarDataList
		{
			get { return _CarData; }
		}
  
		private readonly List<GameConfigData.CarStore> _CarStore = new List<GameConfigData.CarStore>();
		[global::ProtoBuf.ProtoMember(2, Name=@"CarStore", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public List<GameConfigData.CarStore> CarStoreList
		{
			get { return _CarStore; }
		}
  
		private readonly List<GameConfigData.ConstData> _ConstData = new List<GameConfigData.ConstData>();
		[global::ProtoBuf.ProtoMember(3, Name=@"ConstData", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public List<GameConfigData.ConstData> ConstDataList
		{
			get { return _ConstData; }
		}
  
		private readonly List<GameConfigData.MapData> _MapData = new List<GameConfigData.MapData>();
		[global::ProtoBuf.ProtoMember(4, Name=@"MapData", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public List<GameConfigData.MapData> MapDataList
		{
			get { return _MapData; }
		}
  
		private readonly List<GameConfigData.Strengthen> _Strengthen = new List<GameConfigData.Strengthen>();
		[global::ProtoBuf.ProtoMember(5, Name=@"Strengthen", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public List<GameConfigData.Strengthen> StrengthenList
		{
			get { return _Strengthen; }
		}
  
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}    
    public class ConfigData
    {
        public static Dictionary<uint, GameConfigData.CarData> CFG_CarData = new Dictionary<uint, GameConfigData.CarData>();
		public static Dictionary<uint, GameConfigData.CarStore> CFG_CarStore = new Dictionary<uint, GameConfigData.CarStore>();
		public static Dictionary<uint, GameConfigData.ConstData> CFG_ConstData = new Dictionary<uint, GameConfigData.ConstData>();
		public static Dictionary<uint, GameConfigData.MapData> CFG_MapData = new Dictionary<uint, GameConfigData.MapData>();
		public static Dictionary<uint, GameConfigData.Strengthen> CFG_Strengthen = new Dictionary<uint, GameConfigData.Strengthen>();

		/// <summary>
		/// The dictionaries are static and never cleared, so repeated calls merge into them. A row
		/// whose id is already present replaces the earlier row.
		/// </summary>
		public static void Deserialize(byte[] bytesData)
        {
            System.IO.MemoryStream stream = new System.IO.MemoryStream(bytesData);
            GameConfigData.ConfDataList config = ProtoBuf.Serializer.Deserialize<GameConfigData.ConfDataList>(stream);

			for (int i = 0; i < config.CarDataList.Count; i++)
			{
			    CFG_CarData[(uint)config.CarDataList[i].id] = config.CarDataList[i];
			}
			for (int i = 0; i < config.CarStoreList.Count; i++)
			{
			    CFG_CarStore[(uint)config.CarStoreList[i].id] = config.CarStoreList[i];
			}
			for (int i = 0; i < config.ConstDataList.Count; i++)
			{
			    CFG_ConstData[(uint)config.ConstDataList[i].id] = config.ConstDataList[i];
			}
			for (int i = 0; i < config.MapDataList.Count; i++)
			{
			    CFG_MapData[(uint)config.MapDataList[i].id] = config.MapDataList[i];
			}
			for (int i = 0; i < config.StrengthenList.Count; i++)
			{
			    CFG_Strengthen[(uint)config.StrengthenList[i].id] = config.StrengthenList[i];
			}

        }
    }	
}
