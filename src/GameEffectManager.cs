/*
 * Loads effect prefabs from Resources under Prefab/Effect and parks finished effects under
 * EffectParent. FindEffect checks the EffectList cache first, then falls back to loading the
 * prefab asset without instantiating or caching it, whereas LoadPrefabEffect instantiates a new
 * copy. OnSpriteDestroyEvent and EffectManagerDataHide both reparent objects to EffectParent and
 * deactivate them, so EffectParent must be set before either runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameEffectManager
{
	public GameObject EffectParent;
	public Dictionary<string,GameObject> EffectList = new Dictionary<string, GameObject>();
	public void OnSpriteDestroyEvent(GameObject obj)
	{
		obj.transform.parent = EffectParent.transform;
		obj.SetActive (false);
	}

	public GameObject FindEffect(string name)
	{
		GameObject effect;
		if(EffectList.TryGetValue(name, out effect))
		{
			return effect;
		}
		else
		{
			GameObject load = LoadEffect(name);
			if(load == null)
			{
				return null;
			}
			return load ;
		}
	}

	public GameObject LoadPrefabEffect(string name)
	{
		GameObject effect = LoadEffect(name);

		GameObject createEffect = null;
		if (effect != null)
			createEffect = MonoBehaviour.Instantiate(effect);

		return createEffect;

	}

	protected GameObject LoadEffect(string name)
	{
		GameObject obj = Resources.Load("Prefab/Effect/" + name) as GameObject;	
		
		return obj;	
	}

	public void EffectManagerDataHide()
	{
		foreach(KeyValuePair<string,GameObject> item in EffectList)
		{
			item.Value.transform.parent = EffectParent.transform;
			item.Value.SetActive (false);
		}

		EffectParent.SetActive (false);
	}

	public IEnumerator LoadAssetBundleFile(string name)
	{
		yield return null;
	}

}
