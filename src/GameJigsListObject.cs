/*
 * Tracks a set of jig objects and shows one completion object only while all of them are active.
 * InitJigsObjectList hides the jigs and the completion object, and CheckList switches one jig by
 * name and then checks the whole list again.
 */
using UnityEngine;
using System.Collections.Generic;
 
 
public class GameJigsListObject : MonoBehaviour
{
	[System.Serializable]
	public class JigsTargetList
	{
		public List<GameObject> JigsList = null;
		public GameObject EnableObject = null;

	}
	public JigsTargetList TargetList = null;

 	
	public void InitJigsObjectList()
	{
		if(TargetList != null && TargetList.JigsList != null)
		{
			if(TargetList.EnableObject != null)
				TargetList.EnableObject.SetActive(false);
		
			foreach(GameObject target in TargetList.JigsList)
			{
				target.SetActive(false);
				
			}
		}
	}
	
	public void CheckList(string objname, bool reset = false)
	{
		GameObject jigsobj = null;
		
		// Matches by GameObject name and takes the first hit. An unknown name changes no jig but
		// still hides the completion object and checks the list again.
		jigsobj = TargetList.JigsList.Find((data) => data.name.Equals(objname));
		
		if(jigsobj)
			jigsobj.SetActive(!reset);

		if(TargetList.EnableObject != null)
			TargetList.EnableObject.SetActive(false);
		foreach(GameObject target in TargetList.JigsList)
		{
			// One inactive jig ends the check here, so EnableObject stays hidden from the step
			// above.
			if(!target.active)
				return;
		}
		if(TargetList.EnableObject != null)
			TargetList.EnableObject.SetActive(true);	
	}
	
 	// Update is called once per frame
	private void Update()
	{
	}
	
}
