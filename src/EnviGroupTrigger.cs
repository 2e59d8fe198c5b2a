/*
 * Hides an idle scene group and shows a play group when a GameBall enters this trigger, then
 * removes this object once every animated sprite in the play group has reported its own
 * destruction. Start hides the play group and subscribes to each SpriteAutoDestory event, each
 * event shrinks PlayGroupsAniList, and Update destroys this object when that list is empty.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnviGroupTrigger : MonoBehaviour
{
    [System.Serializable]
    public class EnviGroups
    {
        public GameObject PlayGroup;
        public GameObject IDleGroup;

        // Idle 그룹 에니메이션
        public List<Animator> IDleGroupsAniList;

        // 플레이 그룹 에니메이션
        public List<SpriteAutoDestory> PlayGroupsAniList;
    }

    public EnviGroups EnviGroupObject;

    public void OnTriggerEnter(Collider collider)
    {
        GameBall gameball = collider.GetComponent<GameBall>();

        if (gameball == null)
        {
            return;
        }

        EnviGroupObject.IDleGroup.SetActive(false);
        EnviGroupObject.PlayGroup.SetActive(true);
    }

	// Use this for initialization
	void Start () {
        EnviGroupObject.PlayGroup.SetActive(false);

        foreach(SpriteAutoDestory ani in EnviGroupObject.PlayGroupsAniList)
        {
            // Each sprite's destroy event removes it from the list, so the list counts the play
            // animations still running.
            ani.OnSpriteDestroyEventHandler += OnGroupsSprite;
        }
    }

    void OnGroupsSprite(GameObject obj)
    {
        SpriteAutoDestory sprite = obj.GetComponent<SpriteAutoDestory>();

        if (sprite != null)
        {
            EnviGroupObject.PlayGroupsAniList.Remove(sprite);
        }
    }

	
	// Update is called once per frame
	void Update () {
        // An empty list set in the Inspector also destroys this object on the first Update.
        if (EnviGroupObject.PlayGroupsAniList.Count == 0)
        {
            Destroy(gameObject);
        }
	}
}
