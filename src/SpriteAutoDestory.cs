/*
 * Lets an effect destroy itself, or its parent when it has one, after telling any subscriber which
 * object is going.
 */
using UnityEngine;

public class SpriteAutoDestory : MonoBehaviour 
{
	public delegate void OnNormalVoidEvent(GameObject obj);
	public event OnNormalVoidEvent OnSpriteDestroyEventHandler;
	
	
	public void EffectDestory()
	{
		if (OnSpriteDestroyEventHandler != null) {
			
			if(gameObject.transform.parent!=null)
			{
				OnSpriteDestroyEventHandler(gameObject.transform.parent.gameObject);	
			}
			else
			{
				OnSpriteDestroyEventHandler(gameObject);
			}
		}		

		
		// The handler runs first and Destroy then takes the same object the handler received.
		if(gameObject.transform.parent!=null)
		{
			GameObject.Destroy(gameObject.transform.parent.gameObject);
		}
		else
		{
			GameObject.Destroy(gameObject);
		}
		
		
	}
}
