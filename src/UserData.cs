/*
 * Row type for the UserData table that UserData_Query creates: SimpleSQL maps each property to the
 * column of the same name, and UserID is the key every lookup there uses.
 */
using UnityEngine;
using SimpleSQL;

using System.Security.Cryptography;



public class UserData {
		/// <summary>
		/// Marks the column SimpleSQL uses to identify the row.
		/// </summary>
		[PrimaryKey]
		public int UserID { get; set; }
		public int CharaCterType1 { get; set; }
		public int CharaCterType2 { get; set; }
		public int CharaCterType3 { get; set; }
		public int CharaCterType4 { get; set; }
		public int CharaCterType5 { get; set; }
		public int CharaCterType6 { get; set; }
		public int CharaCterType7 { get; set; }
		public int CharaCterType8 { get; set; }
		public int CharaCterType9 { get; set; }
		public int CharaCterType10 { get; set; }
		public int CharaCterType11 { get; set; }
		public int CharaCterType12 { get; set; }
		public int CharaCterType13 { get; set; }
		public int CharaCterType14 { get; set; }
		public int CharaCterType15 { get; set; }
		public int CharaCterSelect { get; set; }



}
