using UnityEngine;
using SimpleSQL;



/// <summary>
/// One row per ItemID in the Item_A table. Property names must match the columns created in
/// Item_A_Query.CreateTableQuery, because SimpleSQL maps them by name.
/// </summary>
public class Item_A {
		[PrimaryKey]
		public int ItemID { get; set; }
		public int AID { get; set; }
		public int DeviceDiv { get; set; }
		public int ItemDiv { get; set; }
		public string ItemName { get; set; }
		public string ImgFileName { get; set; }
		public int DelFlg { get; set; }
}
