/*
 * Holds one dinosaur record as strings read from a DB_Row's named columns by Collection, and gives
 * back the ID trimmed of surrounding whitespace.
 */
using System;

public class Dinosaurs : IData{
	public string IDName;
	public string Name;
	public string Facts;
	public string VID;
	public string TargetID;
	public Dinosaurs(){}
	
	public void Collection(DB_Row dr){
		this.IDName = DataUtil.GetStringData(dr, "ID");
		this.Name = DataUtil.GetStringData(dr,"ModelName");
		this.Facts = DataUtil.GetStringData(dr,"DESC");
		this.VID = DataUtil.GetStringData(dr,"VID");
		this.TargetID  = DataUtil.GetStringData(dr,"modelID");
	}
	
	/// <summary>
	/// Collection must run first, since IDName is null until then and Trim would throw.
	/// </summary>
	public string GetIDName() {
		return this.IDName.Trim();
	}
}
