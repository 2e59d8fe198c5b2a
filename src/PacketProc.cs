/*
 * Holds one JSON object as a string-keyed dictionary. It reads that object from text or bytes and
 * writes it back as JSON text, as bytes, or as a single form field.
 */
using System.Text;
using System.Collections.Generic;
using MyMiniJSON;
using UnityEngine;

public class PacketProc : MonoBehaviour {
	
	protected Dictionary<string, object> DataPack = new Dictionary<string, object>();
	
	public void FromBytes(byte[] Data)
	{
		// Uses the same Encoding.Default that ToBytes uses, so bytes from ToBytes decode back to
		// the same text.
		FromString(Encoding.Default.GetString(Data));
	}
	
	public void FromString(string data)
	{
		if(data != null)
		{
			// If the JSON is not an object, the 'as' cast sets DataPack to null rather than
			// throwing.
			DataPack = Json.Deserialize(data) as Dictionary<string, object>;
		}
		else
		{
			DataPack = new Dictionary<string, object>();
		}
	}
	
	public byte[] ToBytes()
	{
		return Encoding.Default.GetBytes(ToString());
	}
	
	public override string ToString()
	{
		return Json.Serialize(DataPack);
	}
	
	public WWWForm PacketPost(string Proc)
	{
		WWWForm www_form = new WWWForm();
		// The whole pack goes into one field named by Proc.
		www_form.AddField(Proc, Json.Serialize(DataPack));
		return www_form;
	}
		
}
